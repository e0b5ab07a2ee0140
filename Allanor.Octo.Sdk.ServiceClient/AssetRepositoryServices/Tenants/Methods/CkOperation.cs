namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Client-side operation snapshot (OPEN-97). <see cref="Result"/> is the raw success payload:
/// typed via <see cref="CkOperationHandle{TResult}.ReadResult"/> when the operation came from a
/// method whose handle knows the result type, always raw via <c>Result</c>.
/// </summary>
public sealed class CkOperation
{
    /// <summary>
    /// Values are stored as given. Nothing here enforces agreement between State, Result and Error.
    /// </summary>
    public CkOperation(
        string operationId,
        string? methodId,
        string? invocationId,
        CkOperationState state,
        string stateName,
        CkOperationProgress? progress,
        System.Text.Json.JsonElement? result,
        CkMethodError? error,
        DateTime? acceptedAtUtc,
        DateTime? startedAtUtc,
        DateTime? completedAtUtc,
        DateTime? expiresAtUtc)
    {
        OperationId = operationId;
        MethodId = methodId;
        InvocationId = invocationId;
        State = state;
        StateName = stateName;
        Progress = progress;
        Result = result;
        Error = error;
        AcceptedAtUtc = acceptedAtUtc;
        StartedAtUtc = startedAtUtc;
        CompletedAtUtc = completedAtUtc;
        ExpiresAtUtc = expiresAtUtc;
    }

    public string OperationId { get; }

    public string? MethodId { get; }

    public string? InvocationId { get; }

    public CkOperationState State { get; }

    public string StateName { get; }

    /// <summary>
    /// Only Succeeded and Failed count as final. Any other state value is treated as still in
    /// progress.
    /// </summary>
    public bool IsFinal => State is CkOperationState.Succeeded or CkOperationState.Failed;

    public CkOperationProgress? Progress { get; }

    /// <summary>
    /// Null means no payload at all. A present JSON null is also possible, and ReadResult treats it
    /// the same way.
    /// </summary>
    public System.Text.Json.JsonElement? Result { get; }

    public CkMethodError? Error { get; }

    public DateTime? AcceptedAtUtc { get; }

    public DateTime? StartedAtUtc { get; }

    public DateTime? CompletedAtUtc { get; }

    public DateTime? ExpiresAtUtc { get; }
}
