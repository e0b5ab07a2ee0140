using System.Text.Json;
using System.Text.Json.Serialization;

namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Client-side handle to an async method invocation (invariant #15: the default result is a handle).
/// Carries the correlation data of the <c>started</c> state; progress/terminal states are read by polling
/// with <see cref="OperationId"/>. Fetched operations are snapshots.
/// <para>
/// <b>TResult contract (OPENMES-7389):</b> an operation serializes its result through the host's default
/// JSON profile on the way in and <c>JsonElement</c> is the wire format on the way out, so <c>TResult</c>
/// must be JSON-shape-stable — <c>DateTime</c> loses its kind/offset, culture-sensitive types and
/// open-interface roundtrips need either a custom converter or iteron-side normalization.
/// </para>
/// </summary>
public class CkOperationHandle
{
    /// <summary>
    /// Only operationId is validated: null, empty or whitespace throws ArgumentException. Every
    /// other field may be null.
    /// </summary>
    public CkOperationHandle(
        string operationId,
        string? methodId = null,
        string? invocationId = null,
        DateTime? acceptedAtUtc = null,
        int? retryAfterSeconds = null,
        DateTime? expiresAtUtc = null,
        IReadOnlyCollection<string>? declaredErrorCodes = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(operationId);

        OperationId = operationId;
        MethodId = methodId;
        InvocationId = invocationId;
        AcceptedAtUtc = acceptedAtUtc;
        RetryAfterSeconds = retryAfterSeconds;
        ExpiresAtUtc = expiresAtUtc;
        // A missing list becomes empty, so DeclaredErrorCodes is never null and can be enumerated
        // or searched directly.
        DeclaredErrorCodes = declaredErrorCodes ?? [];
    }

    /// <summary>Operation id (OPERATION / Entry-Ref). OPENMES-7389: opaque UUID, byte-for-byte equal to the wire key (invariant #10).</summary>
    public string OperationId { get; }

    public string? MethodId { get; }

    public string? InvocationId { get; }

    public DateTime? AcceptedAtUtc { get; }

    public int? RetryAfterSeconds { get; }

    public DateTime? ExpiresAtUtc { get; }

    /// <summary>Short codes the method declares as business errors (from the async invocation's owning method ref).</summary>
    public IReadOnlyCollection<string> DeclaredErrorCodes { get; }

    /// <summary>
    /// Returns the bare id so a handle can be logged or interpolated wherever the operation id is
    /// expected.
    /// </summary>
    public override string ToString() => OperationId;
}

/// <summary>Handle carrying the method's result type for typed payload extraction via <see cref="ReadResult"/>.</summary>
public sealed class CkOperationHandle<TResult> : CkOperationHandle
{
    private readonly JsonSerializerOptions _resultOptions;

    public CkOperationHandle(
        string operationId,
        string? methodId = null,
        string? invocationId = null,
        DateTime? acceptedAtUtc = null,
        int? retryAfterSeconds = null,
        DateTime? expiresAtUtc = null,
        IReadOnlyCollection<string>? declaredErrorCodes = null,
        JsonSerializerOptions? resultOptions = null)
        : base(operationId, methodId, invocationId, acceptedAtUtc, retryAfterSeconds, expiresAtUtc, declaredErrorCodes)
    {
        // Without explicit options, the shared web-plus-string-enum profile is used. A domain type
        // needing a converter gets options from CkOperationResultJson.WithConverter.
        _resultOptions = resultOptions ?? CkOperationResultJson.DefaultOptions;
    }

    /// <summary>Returns the typed success payload (default when the method produced none).</summary>
    public TResult? ReadResult(CkOperation operation)
    {
        ArgumentNullException.ThrowIfNull(operation);

        // An absent payload and an explicit JSON null both yield default. For a value-type
        // TResult, a missing result therefore reads as 0 or false.
        if (operation.Result is not { } result || result.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined)
        {
            return default;
        }

        // A payload whose shape does not match TResult throws JsonException rather than returning
        // default.
        return JsonSerializer.Deserialize<TResult>(result, _resultOptions);
    }
}

/// <summary>JSON options for reading operation result payloads into typed models (same conventions as the method's wire format).</summary>
public static class CkOperationResultJson
{
    /// <summary>Default: web JSON conventions plus string enums.</summary>
    public static JsonSerializerOptions DefaultOptions { get; } = CreateOptions();

    /// <summary>Creates default options extended with an additional converter (e.g. for domain types).</summary>
    public static JsonSerializerOptions WithConverter(JsonConverter converter)
    {
        ArgumentNullException.ThrowIfNull(converter);
        // Builds a fresh instance on each call. The shared DefaultOptions becomes read-only once
        // used, so adding a converter to it would throw. A fresh instance also keeps the extra
        // converter out of other handles.
        JsonSerializerOptions options = CreateOptions();
        options.Converters.Add(converter);
        return options;
    }

    /// <summary>
    /// Web defaults mean camelCase names, case-insensitive property matching and numbers readable
    /// from strings. The enum converter writes names and reads names or integers.
    /// </summary>
    private static JsonSerializerOptions CreateOptions() => new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter() }
    };
}

/// <summary>
/// Base of the async branch of the generated result unions (OPENMES-7389, method-artifact invariant #15): the invocation's
/// state record inline as a handle, its result as the raw payload. Declared errors travel as the aggregate error
/// (<see cref="CkMethodResult{TValue}.Error"/>, e.g. <c>PN.OPCUA.BROWSE.NOTFOUND</c>) — there is no second error field.
/// </summary>
public abstract class CkMethodAsyncCallResponse : CkMethodCallResponse
{
    /// <summary>The invocation's state record (handle) — OPERATION, ACCEPTEDAT, RETRYAFTERSECONDS, EXPIRESAT.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("operation")]
    public CkOperationHandleResponse Operation { get; set; } = null!;
}

/// <summary>
/// The async invocation's state record as inline return handle (OPENMES-7389): canonical names OPERATION, ACCEPTEDAT,
/// RETRYAFTERSECONDS and EXPIRESAT — the snake_case policy lowercases whole runs without separators, so the wire keys
/// are their plain lowercase forms, named on each property.
/// </summary>
public sealed class CkOperationHandleResponse
{
    [JsonPropertyName("operation")]
    public string OperationId { get; set; } = null!;

    [JsonPropertyName("acceptedat")]
    public DateTime? AcceptedAtUtc { get; set; }

    [JsonPropertyName("retryafterseconds")]
    public int? RetryAfterSeconds { get; set; }

    [JsonPropertyName("expiresat")]
    public DateTime? ExpiresAtUtc { get; set; }
}
