namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Result of a method invocation. Failure is surfaced as a state-returning value (<see cref="Error"/>), never thrown —
/// an expected business outcome is not an exception. Infrastructure failures (transport, auth, HTTP) still throw.
/// </summary>
public class CkMethodResult
{
    /// <summary>
    /// Protected, so instances come only from the factories, which guarantee a failure never
    /// carries an invocation id.
    /// </summary>
    protected CkMethodResult(string? invocationId, CkMethodError? error)
    {
        InvocationId = invocationId;
        Error = error;
    }

    /// <summary>
    /// Success depends solely on Error being null. An error with any code makes the result a
    /// failure.
    /// </summary>
    public bool IsSuccess => Error is null;

    public string? InvocationId { get; }

    public CkMethodError? Error { get; }

    /// <summary>Convenience check for a fast state-branch on a specific error code.</summary>
    public bool IsError(string code) => string.Equals(Error?.Code, code, StringComparison.Ordinal);

    public static CkMethodResult Success(string? invocationId) => new(invocationId, null);

    /// <summary>
    /// A null error throws instead of producing a result that would read as success.
    /// </summary>
    public static CkMethodResult Failure(CkMethodError error) => new(null, error ?? throw new ArgumentNullException(nameof(error)));
}

/// <summary>
/// Result of a method invocation carrying a typed value. The invocation id is null only when the method returns a
/// value without one (possible for sync instantiation methods such as event-forwarder token creation).
/// </summary>
public sealed class CkMethodResult<TValue> : CkMethodResult
{
    private CkMethodResult(string? invocationId, TValue? value, CkMethodError? error)
        : base(invocationId, error)
    {
        Value = value;
    }

    public TValue? Value { get; }

    /// <summary>
    /// A null value is still a success.
    /// </summary>
    public static CkMethodResult<TValue> Success(string? invocationId, TValue value) =>
        new(invocationId, value, null);

    public static new CkMethodResult<TValue> Failure(CkMethodError error) => new(null, default, error ?? throw new ArgumentNullException(nameof(error)));
}
