/*
 * Reads method operations from the runtime GraphQL endpoint and can wait on one until it ends.
 * Single reads and list queries both go through QueryAsync, which sends the document through the
 * tenant client, turns `OPERATION_`-coded refusals into CkOperationQueryException, and maps each
 * wire node to a CkOperation with ToOperation. WaitForCompletionAsync repeats GetOperationAsync,
 * with a delay between reads, until the read operation reports IsFinal; a deadline bounds the
 * delay. The WaitForOperationAsync overloads run that wait and then sort the final operation into
 * success, a declared failure, or a CkMethodCallException.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using GraphQL;
using Allanor.Octo.Sdk.ServiceClient.Exceptions;

namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Reads Construction Kit method operations through the asset repository's runtime GraphQL endpoint.
/// </summary>
public class CkOperationsClient
{
    /// <summary>The operation was not found.</summary>
    public const string OperationNotFound = "OPERATION_NOT_FOUND";

    /// <summary>The query for the operation was refused.</summary>
    public const string OperationQueryRefused = "OPERATION_QUERY_REFUSED";

    /// <summary>The fixed text of a failed operation.</summary>
    public const string OperationFailedMessage = "The operation failed.";

    // One selection reused for a single read and for every page item.
    internal const string OperationSelection =
        "operationId methodId invocationId state progress { percent stageCode parameters { name value } } result error { code parameters { name value } details { code parameters { name value } } } acceptedAtUtc startedAtUtc completedAtUtc expiresAtUtc";

    /// <summary>
    /// The operations field is list-shaped even for one id, so GetOperationAsync takes the first
    /// item, and an empty items list means the operation was not found.
    /// </summary>
    public const string GetOperationDocument =
        "query CkOperationById($operationId: ID!) { runtime { operations(operationId: $operationId) { totalCount items { " +
        OperationSelection +
        " } } } }";

    /// <summary>
    /// Variables missing from the serialized ListVariables object are not sent at all, so the query
    /// only filters on what the caller set.
    /// </summary>
    public const string ListOperationsDocument =
        "query CkOperationList($methodId: String, $state: CkMethodOperationState, $since: DateTime, $allOwners: Boolean, $skip: Int, $take: Int) { runtime { operations(methodId: " +
        "$methodId, state: $state, since: $since, allOwners: $allOwners, skip: $skip, take: $take) { totalCount items { " +
        OperationSelection +
        " } } } }";

    /// <summary>The query variables of <see cref="ListOperationsDocument"/>; unset filters are left out.</summary>
    private sealed class ListVariables
    {
        /// <summary>
        /// WhenWritingNull drops every unset filter from the variables JSON instead of sending an
        /// explicit null.
        /// </summary>
        [JsonPropertyName("methodId")] [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? MethodId { get; init; }

        [JsonPropertyName("state")] [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? State { get; init; }

        [JsonPropertyName("since")] [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public DateTime? Since { get; init; }

        /// <summary>
        /// Not nullable and not ignored, so allOwners is always sent, as false unless the caller
        /// asked for every owner.
        /// </summary>
        [JsonPropertyName("allOwners")]
        public bool AllOwners { get; init; }

        [JsonPropertyName("skip")] [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? Skip { get; init; }

        [JsonPropertyName("take")] [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? Take { get; init; }
    }

    /// <summary>The operation node as the runtime delivers it.</summary>
    private sealed class OperationWire
    {
        /// <summary>
        /// Every field is nullable so that a missing or null field still deserializes; ToOperation
        /// supplies empty strings or nulls in its place.
        /// </summary>
        [JsonPropertyName("operationId")] public string? OperationId { get; set; }
        [JsonPropertyName("methodId")] public string? MethodId { get; set; }
        [JsonPropertyName("invocationId")] public string? InvocationId { get; set; }
        [JsonPropertyName("state")] public string? State { get; set; }
        [JsonPropertyName("progress")] public ProgressWire? Progress { get; set; }
        /// <summary>
        /// The result stays raw JSON; ToOperation clones it, or drops it when it is JSON null or
        /// undefined.
        /// </summary>
        [JsonPropertyName("result")] public JsonElement? Result { get; set; }
        [JsonPropertyName("error")] public ErrorWire? Error { get; set; }
        [JsonPropertyName("acceptedAtUtc")] public DateTime? AcceptedAtUtc { get; set; }
        [JsonPropertyName("startedAtUtc")] public DateTime? StartedAtUtc { get; set; }
        [JsonPropertyName("completedAtUtc")] public DateTime? CompletedAtUtc { get; set; }
        [JsonPropertyName("expiresAtUtc")] public DateTime? ExpiresAtUtc { get; set; }
    }

    private sealed class ProgressWire
    {
        [JsonPropertyName("percent")] public int? Percent { get; set; }
        [JsonPropertyName("stageCode")] public string? StageCode { get; set; }
        [JsonPropertyName("parameters")] public List<ParameterWire>? Parameters { get; set; }
    }

    private sealed class ErrorWire
    {
        [JsonPropertyName("code")] public string? Code { get; set; }
        [JsonPropertyName("parameters")] public List<ParameterWire>? Parameters { get; set; }
        [JsonPropertyName("details")] public List<DetailWire>? Details { get; set; }
    }

    private sealed class DetailWire
    {
        [JsonPropertyName("code")] public string? Code { get; set; }
        [JsonPropertyName("parameters")] public List<ParameterWire>? Parameters { get; set; }
    }

    private sealed class ParameterWire
    {
        [JsonPropertyName("name")] public string? Name { get; set; }
        [JsonPropertyName("value")] public string? Value { get; set; }
    }

    /// <param name="tenantClient">A runtime-endpoint client of the tenant.</param>
    public CkOperationsClient(ITenantClient tenantClient)
    {
        // A null tenant client fails at construction rather than on the first query.
        TenantClient = tenantClient ?? throw new ArgumentNullException(nameof(tenantClient));
    }

    protected ITenantClient TenantClient { get; }

    /// <summary>Reads the operation with its result or error.</summary>
    /// <exception cref="CkOperationQueryException">The runtime rejected the query or the operation was not found.</exception>
    public async Task<CkOperation> GetOperationAsync(string operationId, CancellationToken cancellationToken = default)
    {
        // Null, empty or whitespace ids are rejected before any request goes out.
        ArgumentException.ThrowIfNullOrWhiteSpace(operationId);
        cancellationToken.ThrowIfCancellationRequested();

        var page = await QueryAsync(
            new GraphQLRequest(GetOperationDocument, new { operationId }, "CkOperationById"),
            cancellationToken);
        // A page with no items gets a CkOperationQueryException with code OPERATION_NOT_FOUND,
        // empty parameters and no details. This is the same exception type QueryAsync throws for a
        // refusal from the server, so callers can handle both with one catch.
        return page.Items.FirstOrDefault() ??
               throw new CkOperationQueryException(
                   new CkMethodError(OperationNotFound, "The operation was not found.", new Dictionary<string, string>(), Array.Empty<CkMethodErrorDetail>()),
                   null, null);
    }

    /// <summary>
    /// Lists operations, optionally filtered by method, state and start time; <c>AllOwners</c> asks for the
    /// operations of every owner.
    /// </summary>
    public Task<CkOperationPage> ListOperationsAsync(CkOperationListFilter? filter = null, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();
        // A null filter becomes an empty filter, which lists with no method, state or time filter.
        filter ??= new CkOperationListFilter();
        if (filter.State == CkOperationState.Unknown)
        {
            // Unknown has no wire value (ToWire throws for it), so it is refused here with an
            // ArgumentException that names the filter.
            throw new ArgumentException("Unknown is not a filter state.", nameof(filter));
        }

        // A blank method id means no method filter, and a set one is trimmed; Since goes through
        // AsUtc so that the value sent is in UTC.
        var variables = new ListVariables
        {
            MethodId = string.IsNullOrWhiteSpace(filter.MethodId) ? null : filter.MethodId.Trim(),
            State = filter.State is { } state ? ToWire(state) : null,
            Since = filter.Since is { } since ? AsUtc(since) : null,
            AllOwners = filter.AllOwners,
            Skip = filter.Skip,
            Take = filter.Take
        };
        return QueryAsync(new GraphQLRequest(ListOperationsDocument, variables, "CkOperationList"), cancellationToken);
    }

    /// <summary>Polls until the operation reaches a final state; re-delivers a progress report on every change.</summary>
    /// <exception cref="CkOperationWaitTimeoutException">The operation did not end within the timeout; it keeps running server-side.</exception>
    /// <exception cref="CkMethodCallException">The operation failed with an error the method does not declare.</exception>
    public async Task<CkMethodResult<TResult>> WaitForOperationAsync<TResult>(
        CkOperationHandle<TResult> handle,
        IProgress<CkOperation>? progress = null,
        CkOperationWaitOptions? options = null,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(handle);
        var operation = await WaitForCompletionAsync(handle, progress, options, cancellationToken);
        // Exceptions from the wait (timeout, query refusal, cancellation) pass through unchanged;
        // ReadResult runs only when the operation succeeded.
        var error = DeclaredErrorOrThrow(handle, operation);
        return error is not null
            ? CkMethodResult<TResult>.Failure(error)
            : CkMethodResult<TResult>.Success(operation.InvocationId, handle.ReadResult(operation));
    }

    /// <inheritdoc cref="WaitForOperationAsync{TResult}(CkOperationHandle{TResult},IProgress{CkOperation},CkOperationWaitOptions,CancellationToken)"/>
    public async Task<CkMethodResult> WaitForOperationAsync(
        CkOperationHandle handle,
        IProgress<CkOperation>? progress = null,
        CkOperationWaitOptions? options = null,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(handle);
        var operation = await WaitForCompletionAsync(handle, progress, options, cancellationToken);
        // Same classification as the generic overload, but a success carries only the invocation
        // id.
        var error = DeclaredErrorOrThrow(handle, operation);
        return error is not null
            ? CkMethodResult.Failure(error)
            : CkMethodResult.Success(operation.InvocationId);
    }

    /// <summary>Polls until the operation reaches a final state; re-delivers a progress report on every change.</summary>
    /// <exception cref="CkOperationWaitTimeoutException">The operation did not end within the timeout; it can be polled again with the operation id.</exception>
    public async Task<CkOperation> WaitForCompletionAsync(
        CkOperationHandle handle,
        IProgress<CkOperation>? progress = null,
        CkOperationWaitOptions? options = null,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(handle);
        options ??= new CkOperationWaitOptions();
        // Zero or a negative timeout is rejected; only null means no limit.
        if (options.Timeout is { } bounded && bounded <= TimeSpan.Zero)
        {
            throw new ArgumentOutOfRangeException(nameof(options), bounded, $"{nameof(CkOperationWaitOptions)}.{nameof(CkOperationWaitOptions.Timeout)} must be positive (null waits without a limit).");
        }

        // The interval is worked out once from the handle's advice and used for every poll. With
        // the default options, a Retry-After of 45 gives 30 s, 0 or null gives the 2 s default,
        // and 5 stays 5 s.
        var interval = PollInterval(handle.RetryAfterSeconds, options);
        // Elapsed time is measured on the options' TimeProvider, the same clock that drives
        // Task.Delay, so a substituted time source controls both.
        var startedAt = options.TimeProvider.GetUtcNow();
        CkOperation? last = null;
        var first = true;
        while (true)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Only the first pass can skip the delay, and only when WaitBeforeFirstRead is false;
            // every later read waits.
            if (!first || options.WaitBeforeFirstRead)
            {
                var delay = interval;
                if (options.Timeout is { } limit)
                {
                    // The deadline is checked only before a delay, and the time spent reading
                    // counts against it. With Timeout 5 s, an interval of 2 s and instant reads,
                    // the delays are 2, 2 and 1 s, and the next check finds 0 s left and throws.
                    var remaining = limit - (options.TimeProvider.GetUtcNow() - startedAt);
                    if (remaining <= TimeSpan.Zero)
                    {
                        // last is the most recent non-final read, or null when the deadline passed
                        // before any read.
                        throw new CkOperationWaitTimeoutException(handle.OperationId, limit, last);
                    }

                    if (remaining < delay)
                    {
                        // The last delay shrinks to what is left, so the wait does not sleep past
                        // the deadline.
                        delay = remaining;
                    }
                }

                await Task.Delay(delay, options.TimeProvider, cancellationToken);
            }

            first = false;
            if (options.BeforeReadAsync is { } beforeRead)
            {
                // The hook runs before every read, the first one included, and receives the wait's
                // cancellation token.
                await beforeRead(cancellationToken);
            }

            var operation = await GetOperationAsync(handle.OperationId, cancellationToken);
            // The first read is always reported. Later reads are reported only when the state,
            // percent, stage or stage parameters changed; changes to timestamps, result or error
            // alone are not reported.
            if (last is null || HasChanged(last, operation))
            {
                progress?.Report(operation);
            }

            if (operation.IsFinal)
            {
                // A final operation is returned whether it succeeded or failed; callers of this
                // method classify it themselves.
                return operation;
            }

            // Updated only for non-final reads; it is both the change baseline and the state
            // handed to a timeout exception.
            last = operation;
        }
    }

    /// <summary>The polling rhythm: the runtime's <c>Retry-After</c> advice, clamped into a window.</summary>
    internal static TimeSpan PollInterval(int? retryAfterSeconds, CkOperationWaitOptions options)
    {
        // Advice of zero, a negative number or null falls back to DefaultPollInterval. Min is
        // applied before Max, so if Min were 5 s and Max 3 s, the result would be 3 s.
        var interval = retryAfterSeconds is > 0 ? TimeSpan.FromSeconds(retryAfterSeconds.Value) : options.DefaultPollInterval;
        if (interval < options.MinPollInterval)
        {
            interval = options.MinPollInterval;
        }

        if (interval > options.MaxPollInterval)
        {
            interval = options.MaxPollInterval;
        }

        return interval;
    }

    /// <summary>
    /// A succeeded operation has no error; a failed operation must carry one of the declared method errors —
    /// a different code or a missing error throws.
    /// </summary>
    private static CkMethodError? DeclaredErrorOrThrow(CkOperationHandle handle, CkOperation operation)
    {
        // Any state other than Succeeded is treated as a failure from here on.
        if (operation.State == CkOperationState.Succeeded)
        {
            return null;
        }

        // A failure without an error gets the code METHOD_HANDLER_FAILED; it counts as declared
        // only if the handle lists that code.
        var error = operation.Error ?? new CkMethodError(
            "METHOD_HANDLER_FAILED",
            "The operation failed without an error.",
            new Dictionary<string, string>(),
            Array.Empty<CkMethodErrorDetail>());
        // Codes are compared ordinally, so case must match exactly.
        if (handle.DeclaredErrorCodes.Contains(error.Code, StringComparer.Ordinal))
        {
            return error;
        }

        // The handle's method id is preferred; the one on the operation is used only when the
        // handle has none.
        throw new CkMethodCallException(handle.MethodId ?? operation.MethodId, error, null, null);
    }

    private async Task<CkOperationPage> QueryAsync(GraphQLRequest request, CancellationToken cancellationToken)
    {
        QlItemsContainer<OperationWire>? data;
        try
        {
            // WaitAsync stops awaiting when the token is cancelled and throws
            // OperationCanceledException.
            data = await TenantClient.SendQueryAsync<OperationWire>(request).WaitAsync(cancellationToken);
        }
        catch (QlQueryErrorException exception) when (exception is not CkOperationQueryException)
        {
            // Operation-specific rejections get their own exception type.
            if (CkMethodErrorReader.Read(exception.Errors) is { } error && error.Code.StartsWith("OPERATION_", StringComparison.Ordinal))
            {
                // Only errors whose code starts with `OPERATION_` are rewrapped, keeping the
                // GraphQL errors and the original as inner exception; the when filter keeps an
                // already-wrapped exception from being wrapped twice.
                throw new CkOperationQueryException(error, exception.Errors, exception);
            }

            // Any other query error is rethrown unchanged, with its stack trace kept.
            throw;
        }

        // Null data or null items give an empty page rather than an error.
        var items = data?.Items?.Select(ToOperation).ToList() ?? new List<CkOperation>();
        // Without a total count from the server, the number of items on the page is used.
        return new CkOperationPage(data?.TotalCount ?? items.Count, items);
    }

    private static CkOperation ToOperation(OperationWire wire)
    {
        // A missing state becomes an empty string, which FromWire maps to Unknown; the raw string
        // is kept next to the parsed state.
        var state = wire.State ?? string.Empty;
        return new CkOperation(
            wire.OperationId ?? string.Empty,
            wire.MethodId ?? string.Empty,
            wire.InvocationId,
            FromWire(state),
            state,
            wire.Progress is null
                ? null
                : new CkOperationProgress(wire.Progress.Percent, wire.Progress.StageCode, ToDictionary(wire.Progress.Parameters)),
            wire.Result is { ValueKind: not (JsonValueKind.Null or JsonValueKind.Undefined) } result ? result.Clone() : null,
            wire.Error is { } error && !string.IsNullOrWhiteSpace(error.Code)
                ? new CkMethodError(error.Code!, OperationFailedMessage, ToDictionary(error.Parameters),
                    (error.Details ?? new List<DetailWire>())
                        .Where(d => !string.IsNullOrWhiteSpace(d.Code))
                        .Select(d => new CkMethodErrorDetail(d.Code!, ToDictionary(d.Parameters)))
                        .ToList())
                : null,
            wire.AcceptedAtUtc,
            wire.StartedAtUtc,
            wire.CompletedAtUtc,
            wire.ExpiresAtUtc);
    }

    /// <summary>
    /// Entries without a name are skipped, a null value becomes an empty string, and for a repeated
    /// name the last entry wins.
    /// </summary>
    private static IReadOnlyDictionary<string, string> ToDictionary(List<ParameterWire>? parameters)
    {
        var dictionary = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (var entry in parameters ?? new List<ParameterWire>())
        {
            if (!string.IsNullOrEmpty(entry.Name))
            {
                dictionary[entry.Name!] = entry.Value ?? string.Empty;
            }
        }

        return dictionary;
    }

    /// <summary>
    /// Matching is exact and case-sensitive; any other string, empty included, gives Unknown rather
    /// than an exception.
    /// </summary>
    internal static CkOperationState FromWire(string state) => state switch
    {
        "ACCEPTED" => CkOperationState.Accepted,
        "RUNNING" => CkOperationState.Running,
        "SUCCEEDED" => CkOperationState.Succeeded,
        "FAILED" => CkOperationState.Failed,
        _ => CkOperationState.Unknown
    };

    /// <summary>
    /// The inverse of FromWire; Unknown, or any value not listed, throws, which is why
    /// ListOperationsAsync refuses Unknown up front.
    /// </summary>
    internal static string ToWire(CkOperationState state) => state switch
    {
        CkOperationState.Accepted => "ACCEPTED",
        CkOperationState.Running => "RUNNING",
        CkOperationState.Succeeded => "SUCCEEDED",
        CkOperationState.Failed => "FAILED",
        _ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
    };

    // Where the kind is known it is kept; an unspecified kind is taken as UTC, a local value is converted to UTC.
    internal static DateTime AsUtc(DateTime value) => value.Kind switch
    {
        DateTimeKind.Unspecified => DateTime.SpecifyKind(value, DateTimeKind.Utc),
        DateTimeKind.Local => value.ToUniversalTime(),
        _ => value
    };

    /// <summary>A change of state, percent, stage or stage parameters.</summary>
    private static bool HasChanged(CkOperation previous, CkOperation current) =>
        previous.State != current.State ||
        previous.Progress?.Percent != current.Progress?.Percent ||
        !string.Equals(previous.Progress?.StageCode, current.Progress?.StageCode, StringComparison.Ordinal) ||
        !SameParameters(previous.Progress?.Parameters, current.Progress?.Parameters);

    /// <summary>
    /// Two missing parameter sets are equal and one missing set is a change; otherwise the counts
    /// must match and every key must map to an ordinally equal value.
    /// </summary>
    private static bool SameParameters(IReadOnlyDictionary<string, string>? a, IReadOnlyDictionary<string, string>? b)
    {
        if (a is null || b is null)
        {
            return a is null && b is null;
        }

        return a.Count == b.Count && a.All(p => b.TryGetValue(p.Key, out var value) && string.Equals(value, p.Value, StringComparison.Ordinal));
    }
}
