/*
 * Tests for CkMethodResult, for typed result reading through CkOperationHandle, and for the
 * seconds converter of TimeSpan. They also check how an async call response maps its lower-case
 * wire keys. Results are read from CkOperation values that the Operation helper builds around a
 * given result JSON.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;
using Xunit;

public class CkMethodResultTests
{
    private static readonly CkMethodError Error = new("NOT_FOUND", "missing", new Dictionary<string, string>(), []);

    public enum Outcome { Created, Skipped }

    /// <summary>
    /// The converter on Duration makes that property read and write as seconds, while Outcome is
    /// read from its name.
    /// </summary>
    public sealed record ImportResult(
        Outcome Outcome,
        [property: JsonConverter(typeof(CkMethodTimeSpanSecondsConverter))] TimeSpan Duration);

    [Fact]
    public void SuccessAndFailureAreTellApartByTheError()
    {
        var success = CkMethodResult<int>.Success("inv-1", 7);
        var failure = CkMethodResult<int>.Failure(Error);

        Assert.True(success.IsSuccess);
        Assert.Equal(("inv-1", 7), (success.InvocationId, success.Value));
        Assert.False(failure.IsSuccess);
        Assert.True(failure.IsError("NOT_FOUND"));
        // Error codes compare with case, so "not_found" does not match NOT_FOUND.
        Assert.False(failure.IsError("not_found"));
        Assert.Null(failure.InvocationId);
        // The non-generic Failure rejects a null error instead of producing a result that would
        // count as a success.
        Assert.Throws<ArgumentNullException>(() => CkMethodResult.Failure(null!));
    }

    [Fact]
    public void ReadsTheTypedResultOfAnOperation()
    {
        var handle = new CkOperationHandle<ImportResult>("op-1");

        // Duration arrives as the string "2.5" and is expected as 2.5 seconds; "Skipped" maps to
        // the enum member.
        var result = handle.ReadResult(Operation("""{"outcome":"Skipped","duration":"2.5"}"""));

        Assert.Equal(new ImportResult(Outcome.Skipped, TimeSpan.FromSeconds(2.5)), result);
        Assert.Null(handle.ReadResult(Operation("null")));
        // An ISO 8601 duration such as PT5S is not accepted as seconds and is expected to raise a
        // JsonException.
        Assert.Throws<JsonException>(() => handle.ReadResult(Operation("""{"duration":"PT5S"}""")));
    }

    [Fact]
    public void ReadsWithAnAddedConverter()
    {
        var handle = new CkOperationHandle<TimeSpan>("op-1",
            resultOptions: CkOperationResultJson.WithConverter(new CkMethodTimeSpanSecondsConverter()));

        Assert.Equal(TimeSpan.FromSeconds(90), handle.ReadResult(Operation("90")));
        // 1.9 seconds is written as "1", so whole seconds are written and the fraction is cut off,
        // not rounded.
        Assert.Equal("1", JsonSerializer.Serialize(TimeSpan.FromSeconds(1.9), CkOperationResultJson.WithConverter(new CkMethodTimeSpanSecondsConverter())));
        // An operation id that is only whitespace is rejected when the handle is built.
        Assert.Throws<ArgumentException>(() => new CkOperationHandle(" "));
    }

    /// <summary>
    /// The subclass adds no members, so the test exercises only the base class's mapping of the
    /// operation handle.
    /// </summary>
    private sealed class ImportCallResponse : CkMethodAsyncCallResponse;

    [Fact]
    public void ReadsTheHandleOfAnAsyncCallFromItsWireKeys()
    {
        // The keys are all lower-case ("acceptedat", "retryafterseconds", "expiresat"); times
        // ending in Z come back with Utc kind.
        var response = JsonSerializer.Deserialize<ImportCallResponse>(
            """{"operation":{"operation":"op-1","acceptedat":"2026-12-13T10:00:00Z","retryafterseconds":5,"expiresat":"2026-12-14T10:00:00Z"}}""",
            CkOperationResultJson.DefaultOptions)!;

        Assert.Equal(("op-1", new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc), 5, new DateTime(2026, 12, 14, 10, 0, 0, DateTimeKind.Utc)),
            (response.Operation.OperationId, response.Operation.AcceptedAtUtc, response.Operation.RetryAfterSeconds, response.Operation.ExpiresAtUtc));
    }

    /// <summary>
    /// Builds a succeeded operation "op-1" and passes the parsed JSON as its result element, which
    /// ReadResult reads; the remaining fields stay null.
    /// </summary>
    private static CkOperation Operation(string resultJson) =>
        new("op-1", "m", "inv", CkOperationState.Succeeded, "SUCCEEDED", null,
            JsonDocument.Parse(resultJson).RootElement, null, null, null, null, null);
}
