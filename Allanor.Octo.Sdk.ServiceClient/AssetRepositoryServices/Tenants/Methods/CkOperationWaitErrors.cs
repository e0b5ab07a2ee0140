using GraphQL;
using Allanor.Octo.Sdk.ServiceClient.Exceptions;

namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>Options of <see cref="CkOperationsClient.WaitForCompletionAsync"/>; the polling rhythm.</summary>
public sealed class CkOperationWaitOptions
{
    /// <summary>Called before every read of the operation state.</summary>
    public Func<CancellationToken, Task>? BeforeReadAsync { get; init; }

    /// <summary>The rhythm when the runtime gives no <c>Retry-After</c> advice.</summary>
    public TimeSpan DefaultPollInterval { get; init; } = TimeSpan.FromSeconds(2);

    /// <summary>No poll runs faster than this, whatever the runtime advises.</summary>
    public TimeSpan MinPollInterval { get; init; } = TimeSpan.FromSeconds(1);

    /// <summary>No poll waits longer, whatever the runtime advises.</summary>
    public TimeSpan MaxPollInterval { get; init; } = TimeSpan.FromSeconds(30);

    /// <summary>Bounds the whole wait; the operation keeps running and can be polled again with its id. <c>null</c> waits until the operation is final or the call is cancelled.</summary>
    public TimeSpan? Timeout { get; init; }

    /// <summary>Whether the first read waits one poll interval; <c>false</c> reads right away.</summary>
    public bool WaitBeforeFirstRead { get; init; } = true;

    /// <summary>The time source of the wait; <see cref="TimeProvider.System"/> otherwise.</summary>
    public TimeProvider TimeProvider { get; init; } = TimeProvider.System;
}

/// <summary>The wait ran out; the operation itself keeps running and can be read again with the id.</summary>
[Serializable]
public class CkOperationWaitTimeoutException : TimeoutException
{
    /// <summary>
    /// timeout is the configured limit, not the elapsed time. lastOperation is null when no read
    /// completed before the deadline.
    /// </summary>
    public CkOperationWaitTimeoutException(string operationId, TimeSpan timeout, CkOperation? lastOperation)
        : base($"The operation {operationId} did not end within {timeout}; it keeps running and can be read again with its id.")
    {
        OperationId = operationId;
        Timeout = timeout;
        LastOperation = lastOperation;
    }

    public string OperationId { get; }
    public TimeSpan Timeout { get; }

    /// <summary>The last read state before the deadline, if one was read.</summary>
    public CkOperation? LastOperation { get; }
}

/// <summary>The operation query itself was refused — not found (<c>OPERATION_NOT_FOUND</c>) or refused (<c>OPERATION_QUERY_REFUSED</c>).</summary>
[Serializable]
public class CkOperationQueryException : QlQueryErrorException
{
    /// <summary>
    /// errors is null when the exception is raised for an empty page rather than for a server
    /// refusal.
    /// </summary>
    public CkOperationQueryException(CkMethodError error, IReadOnlyList<GraphQLError>? errors, Exception? inner)
        : base($"The operation query failed: {error.Code}", errors, inner)
    {
        // Code reads through this, so it is never null as long as error isn't.
        Error = error;
    }

    /// <summary>The extension error of the refusal.</summary>
    public CkMethodError Error { get; }

    /// <summary><see cref="CkMethodError.Code"/> shorthand.</summary>
    public string Code => Error.Code;
}
