// Stand-in for the asset repository service. It answers the tenant GraphQL address that TenantClient posts to,
// POST /tenants/{tenantId}/GraphQL, with the operations field of the two CkOperationsClient documents, served from a
// JSON data file that is read again on every request. Start it with: --data <file> --urls http://127.0.0.1:<port>
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var dataFile = builder.Configuration["data"] ?? throw new ArgumentException("Start with --data <file>.");

app.MapPost("/tenants/{tenantId}/GraphQL", async (string tenantId, HttpRequest request) =>
{
    var tenants = JsonNode.Parse(await File.ReadAllTextAsync(dataFile))!["tenants"]!.AsObject();
    if (tenants[tenantId] is not JsonObject tenant)
    {
        return Results.Problem(statusCode: 404, title: "Tenant not found",
            detail: $"The tenant '{tenantId}' does not exist.", extensions: new Dictionary<string, object?> { ["code"] = "TenantNotFound" });
    }

    var body = (await JsonNode.ParseAsync(request.Body))!;
    var query = body["query"]?.GetValue<string>() ?? string.Empty;
    if (!Regex.IsMatch(query, @"\bruntime\s*\{\s*operations\s*\("))
    {
        return Error("The document is not served here.", "DOCUMENT_NOT_SERVED");
    }

    var variables = body["variables"] as JsonObject ?? new JsonObject();
    string? Text(string name) => variables[name]?.GetValue<string>();
    var operationId = Text("operationId");
    if (operationId is not null && !Guid.TryParse(operationId, out _))
    {
        return Error($"The operation id '{operationId}' is not a UUID.", "OPERATION_QUERY_REFUSED");
    }

    var methodId = Text("methodId");
    var state = Text("state");
    var since = Text("since") is { } sinceText ? DateTimeOffset.Parse(sinceText) : (DateTimeOffset?)null;
    var matching = (tenant["operations"] as JsonArray ?? [])
        .Where(o => operationId is null || (string?)o!["operationId"] == operationId)
        .Where(o => methodId is null || (string?)o!["methodId"] == methodId)
        .Where(o => state is null || (string?)o!["state"] == state)
        .Where(o => since is null || o!["acceptedAtUtc"] is { } accepted && DateTimeOffset.Parse((string)accepted!) >= since)
        .ToList();
    var skip = Math.Max(0, variables["skip"]?.GetValue<int>() ?? 0);
    var take = variables["take"]?.GetValue<int>() is > 0 and var positive ? positive : 100;

    var page = new JsonObject
    {
        ["totalCount"] = matching.Count,
        ["items"] = new JsonArray(matching.Skip(skip).Take(take).Select(o => o!.DeepClone()).ToArray())
    };
    return Results.Json(new JsonObject { ["data"] = new JsonObject { ["runtime"] = new JsonObject { ["operations"] = page } } });
});

app.Run();

static IResult Error(string message, string code) =>
    Results.Json(new JsonObject
    {
        ["errors"] = new JsonArray(new JsonObject { ["message"] = message, ["extensions"] = new JsonObject { ["code"] = code } })
    });
