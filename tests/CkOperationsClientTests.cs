/*
 * Tests the operations client against an in-memory HTTP handler that answers each GraphQL request
 * with JSON chosen by its request number and keeps each request's URI, parsed body and
 * Authorization header. Connect builds a tenant client for tenant "plant7" on a test endpoint,
 * with an optional token and response status. The Page, Operation and Errors helpers compose the
 * wire JSON: a page wrapper, an operation with optional progress and extra fields, and a GraphQL
 * error with an extension code. Each test then checks the client's returned values or thrown
 * exceptions against the requests the handler recorded.
 */
using System.Net;
using System.Text.Json;
using Allanor.Octo.Sdk.ServiceClient;
using Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants;
using Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;
using Allanor.Octo.Sdk.ServiceClient.Authentication;
using Allanor.Octo.Sdk.ServiceClient.Exceptions;
using Microsoft.Extensions.Time.Testing;
using Xunit;

public class CkOperationsClientTests
{
    /// <summary>
    /// Operation id carried by every stub operation and used in every lookup.
    /// </summary>
    private const string Id = "7d3b5e21-8a4f-4f6c-b2d9-3e1a6c9f0b02";

    /// <summary>
    /// Zero default and minimum poll intervals let the waiting tests poll back to back without real
    /// delays.
    /// </summary>
    private static readonly CkOperationWaitOptions NoDelay = new() { DefaultPollInterval = TimeSpan.Zero, MinPollInterval = TimeSpan.Zero };

    /// <summary>
    /// Target type for typed results; the test with result {"rows":1250} expects
    /// ImportResult(1250), so the lowercase wire name binds to Rows.
    /// </summary>
    public sealed record ImportResult(int Rows);

    /// <summary>Serves wire JSON by request number, keeping each request's body and authorization header.</summary>
    private sealed class WireHandler(Func<int, string> answer, HttpStatusCode status) : HttpMessageHandler
    {
        /// <summary>
        /// Kept in arrival order, so after a request is added, Count is that request's 1-based
        /// number.
        /// </summary>
        public List<(Uri Uri, JsonElement Body, string? Authorization)> Requests { get; } = [];

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The handler assumes every request carries a JSON body, as the client's GraphQL posts
            // do.
            var body = JsonDocument.Parse(await request.Content!.ReadAsStringAsync(cancellationToken)).RootElement;
            // The request is recorded before the answer is built, so answer receives 1 for the
            // first request, 2 for the second, and so on.
            Requests.Add((request.RequestUri!, body, request.Headers.Authorization?.ToString()));
            // Every response uses the same status, whatever its number.
            return new HttpResponseMessage(status) { Content = new StringContent(answer(Requests.Count)) };
        }
    }

    /// <summary>
    /// Progress sink that keeps every reported operation in order, so tests can check which changes
    /// were reported.
    /// </summary>
    private sealed class Reports : IProgress<CkOperation>
    {
        public List<CkOperation> Seen { get; } = [];

        public void Report(CkOperation value) => Seen.Add(value);
    }

    private static (CkOperationsClient Client, WireHandler Handler) Connect(Func<int, string> answer, string? token = null,
        HttpStatusCode status = HttpStatusCode.OK)
    {
        var handler = new WireHandler(answer, status);
        var options = new TenantClientOptions { EndpointUri = new Uri("http://assets.test/"), TenantId = "plant7" };
        var tenantClient = new TenantClient(options, new ServiceClientAccessToken { AccessToken = token }, handler);
        return (new CkOperationsClient(tenantClient), handler);
    }

    /// <summary>
    /// totalCount is the number of items passed, so Page() is an empty page with totalCount 0,
    /// which the client reads as a missing operation.
    /// </summary>
    private static string Page(params string[] operations) =>
        """{"data":{"runtime":{"operations":{"totalCount":""" + operations.Length + ""","items":[""" + string.Join(",", operations) + "]}}}}";

    /// <summary>
    /// more is spliced raw before the closing brace; with a percent, a progress object with stage
    /// ROWS and one parameter is added, e.g. Operation("RUNNING", 10) ends with
    /// "progress":{"percent":10,...}}.
    /// </summary>
    private static string Operation(string state, int? percent = null, string more = "") =>
        $$"""{"operationId":"{{Id}}","methodId":"Import","invocationId":"inv-1","state":"{{state}}"{{more}}""" +
        (percent is null ? "}" : ""","progress":{"percent":""" + percent + ""","stageCode":"ROWS","parameters":[{"name":"n","value":"1"}]}}""");

    /// <summary>
    /// A GraphQL error response with message "refused", the given extension code and null data.
    /// </summary>
    private static string Errors(string code) =>
        "{\"errors\":[{\"message\":\"refused\",\"extensions\":{\"code\":\"" + code + "\"}}],\"data\":null}";

    [Fact]
    public async Task ReadsOneOperationWithTheTenantsToken()
    {
        // Token for tenant plant7, the tenant Connect targets, so the client sends it.
        var token = AuthenticationTests.Jwt("""{"tenant_id":"plant7"}""");
        // The result and the completion time come in through more, after the state.
        var (client, handler) = Connect(_ => Page(Operation("SUCCEEDED", 100, ""","result":{"rows":3},"completedAtUtc":"2026-12-13T09:03:30Z" """)), token);

        var operation = await client.GetOperationAsync(Id);

        // The state is parsed from its wire name, the raw name is kept, and SUCCEEDED counts as
        // final.
        Assert.Equal((CkOperationState.Succeeded, "SUCCEEDED", true), (operation.State, operation.StateName, operation.IsFinal));
        Assert.Equal("""{"rows":3}""", operation.Result!.Value.GetRawText());
        // A timestamp ending in Z is read as a UTC DateTime.
        Assert.Equal(new DateTime(2026, 12, 13, 9, 3, 30, DateTimeKind.Utc), operation.CompletedAtUtc);
        var request = Assert.Single(handler.Requests);
        // The query goes to tenants/{tenant id}/GraphQL under the endpoint URI.
        Assert.Equal("http://assets.test/tenants/plant7/GraphQL", request.Uri.ToString());
        Assert.Equal("Bearer " + token, request.Authorization);
        Assert.Equal("CkOperationById", request.Body.GetProperty("operationName").GetString());
        Assert.Equal(Id, request.Body.GetProperty("variables").GetProperty("operationId").GetString());
    }

    [Fact]
    public async Task TellsAMissingOrRefusedOperationFromOtherErrors()
    {
        // An empty page and the OPERATION_QUERY_REFUSED code both become
        // CkOperationQueryException, with distinct codes; any other GraphQL error code stays a
        // QlQueryErrorException.
        var missing = await Assert.ThrowsAsync<CkOperationQueryException>(() => Connect(_ => Page()).Client.GetOperationAsync(Id));
        var refused = await Assert.ThrowsAsync<CkOperationQueryException>(
            () => Connect(_ => Errors("OPERATION_QUERY_REFUSED")).Client.GetOperationAsync("not-a-uuid"));
        var other = await Assert.ThrowsAsync<QlQueryErrorException>(() => Connect(_ => Errors("AUTH_DENIED")).Client.GetOperationAsync(Id));

        Assert.Equal(CkOperationsClient.OperationNotFound, missing.Code);
        // A missing operation has no GraphQL errors to carry, while a refusal keeps the server's
        // errors.
        Assert.Null(missing.Errors);
        Assert.Equal(CkOperationsClient.OperationQueryRefused, refused.Code);
        Assert.Equal("refused", Assert.Single(refused.Errors!).Message);
        Assert.IsNotType<CkOperationQueryException>(other);
    }

    [Fact]
    public async Task ListsWithTheFilterAsVariables()
    {
        // totalCount 42 differs from the single item, showing TotalCount comes from the wire
        // rather than from the item count.
        var (client, handler) = Connect(_ => """{"data":{"runtime":{"operations":{"totalCount":42,"items":[""" + Operation("RUNNING") + "]}}}}");

        // The expected variables below show a blank MethodId is left out, the state is sent by
        // wire name, the unspecified-kind Since is written with Z, and allOwners defaults to
        // false.
        var page = await client.ListOperationsAsync(new CkOperationListFilter
        {
            MethodId = "  ", State = CkOperationState.Running, Since = new DateTime(2026, 12, 13, 8, 0, 0), Skip = 10, Take = 5
        });

        Assert.Equal(42, page.TotalCount);
        Assert.Equal(CkOperationState.Running, Assert.Single(page.Items).State);
        Assert.Equal("""{"state":"RUNNING","since":"2026-12-13T08:00:00Z","allOwners":false,"skip":10,"take":5}""",
            Assert.Single(handler.Requests).Body.GetProperty("variables").GetRawText());
        // An Unknown state is rejected before anything is sent, as the unchanged request count
        // shows.
        await Assert.ThrowsAsync<ArgumentException>(() => client.ListOperationsAsync(new CkOperationListFilter { State = CkOperationState.Unknown }));
        Assert.Single(handler.Requests);
    }

    [Fact]
    public async Task WaitsReportingChangesOnlyAndReadsTheTypedResult()
    {
        // Request n gets answers[n - 1]; the third answer repeats the second, so four reads are
        // reported out of five.
        string[] answers = [Operation("ACCEPTED"), Operation("RUNNING", 10), Operation("RUNNING", 10), Operation("RUNNING", 50),
            Operation("SUCCEEDED", 50, ""","result":{"rows":1250}""")];
        var (client, handler) = Connect(request => Page(answers[request - 1]));
        var reports = new Reports();

        var result = await client.WaitForOperationAsync(new CkOperationHandle<ImportResult>(Id), reports, NoDelay);

        Assert.True(result.IsSuccess);
        Assert.Equal(new ImportResult(1250), result.Value);
        Assert.Equal(5, handler.Requests.Count);
        // The repeated RUNNING 10 is skipped, while the final read is reported although its
        // percent stays 50, because its state changed.
        Assert.Equal([null, 10, 50, 50], reports.Seen.Select(o => o.Progress?.Percent));
        Assert.Equal(CkOperationState.Succeeded, reports.Seen[^1].State);
    }

    [Fact]
    public async Task AFailureIsAResultOnlyWhenItsErrorIsDeclared()
    {
        // A failed operation whose error has code ROWS.LIMIT and parameter max = 10.
        var failed = Page(Operation("FAILED", more: ""","error":{"code":"ROWS.LIMIT","parameters":[{"name":"max","value":"10"}]}"""));
        var (client, _) = Connect(_ => failed);

        // A declared error code makes the failure a result; the lowercase "rows.limit" does not
        // match, so declared codes are compared case-sensitively.
        var declared = await client.WaitForOperationAsync(new CkOperationHandle(Id, declaredErrorCodes: ["ROWS.LIMIT"]), null, NoDelay);
        var undeclared = await Assert.ThrowsAsync<CkMethodCallException>(
            () => client.WaitForOperationAsync(new CkOperationHandle<ImportResult>(Id, declaredErrorCodes: ["rows.limit"]), null, NoDelay));
        // A FAILED operation without an error object throws with code METHOD_HANDLER_FAILED.
        var bare = await Assert.ThrowsAsync<CkMethodCallException>(
            () => Connect(_ => Page(Operation("FAILED"))).Client.WaitForOperationAsync(new CkOperationHandle(Id, "Import2"), null, NoDelay));

        Assert.True(declared.IsError("ROWS.LIMIT"));
        // Error parameters are looked up by name, and the message is the client's fixed
        // OperationFailedMessage.
        Assert.Equal(("10", CkOperationsClient.OperationFailedMessage), (declared.Error!.Parameters["max"], declared.Error.Message));
        // The exception takes the handle's method id when one is given ("Import2"), otherwise the
        // operation's ("Import").
        Assert.Equal(("Import", "ROWS.LIMIT"), (undeclared.MethodId, undeclared.Error.Code));
        Assert.Equal(("Import2", "METHOD_HANDLER_FAILED"), (bare.MethodId, bare.Error.Code));
    }

    [Fact]
    public async Task AWaitPastItsTimeoutThrowsWithTheLastRead()
    {
        // A fake clock keeps the timeout and polling under the test's control.
        var clock = new FakeTimeProvider();
        var (client, handler) = Connect(_ => Page(Operation("RUNNING", 10)));
        // First read happens immediately and the wait gives up after five fake seconds.
        var options = new CkOperationWaitOptions { Timeout = TimeSpan.FromSeconds(5), WaitBeforeFirstRead = false, TimeProvider = clock };

        var wait = client.WaitForCompletionAsync(new CkOperationHandle(Id), null, options);
        // Each step yields 5 ms of real time so the wait can poll, then moves the fake clock one
        // second; 100 steps bound the loop if the wait never ends.
        for (var step = 0; step < 100 && !wait.IsCompleted; step++)
        {
            await Task.Delay(5);
            clock.Advance(TimeSpan.FromSeconds(1));
        }

        var timeout = await Assert.ThrowsAsync<CkOperationWaitTimeoutException>(() => wait);
        Assert.Equal(TimeSpan.FromSeconds(5), timeout.Timeout);
        // The timeout exception carries the last operation read, here still RUNNING at 10 percent.
        Assert.Equal(10, timeout.LastOperation!.Progress!.Percent);
        Assert.Equal(4, handler.Requests.Count);
    }

    [Fact]
    public async Task ATokenForAnotherTenantIsNotSent()
    {
        // The token names tenant plant8 while the client targets plant7.
        var (client, handler) = Connect(_ => Page(), AuthenticationTests.Jwt("""{"tenant_id":"plant8"}"""));

        var exception = await Assert.ThrowsAsync<TenantTokenMismatchException>(() => client.GetOperationAsync(Id));

        Assert.Equal("plant7", exception.TenantId);
        // The mismatch is detected before any request goes out.
        Assert.Empty(handler.Requests);
    }

    [Fact]
    public async Task AnHttpErrorBodyIsReadAsAProblem()
    {
        // A 404 whose body is a problem description.
        var (client, _) = Connect(_ => """{"status":404,"code":"TenantNotFound","title":"Tenant not found","detail":"No tenant plant7."}""",
            status: HttpStatusCode.NotFound);

        var exception = await Assert.ThrowsAsync<ServiceClientResultException>(() => client.ListOperationsAsync());

        Assert.Equal(HttpStatusCode.NotFound, exception.HttpStatusCode);
        Assert.True(ServiceProblem.TryParse(exception, out var problem));
        // With title, detail, status and code all present, the display text is "title: detail
        // (HTTP status, code code)".
        Assert.Equal("Tenant not found: No tenant plant7. (HTTP 404, code TenantNotFound)", problem.ToDisplayText());
    }
}
