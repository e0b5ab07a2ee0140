// The library's caller: lists a tenant's operations, then waits for one and prints its result or error code.
// Usage: dotnet run --project example -- <endpoint> <tenant> <operationId> [declared error codes...]
// An access token, when needed, is read from the environment variable OCTO_ACCESS_TOKEN.
using System.Text.Json;
using Allanor.Octo.Sdk.ServiceClient;
using Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants;
using Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

if (args.Length < 3)
{
    Console.Error.WriteLine("Usage: dotnet run --project example -- <endpoint> <tenant> <operationId> [declared error codes...]");
    return 2;
}

var accessToken = new ServiceClientAccessToken { AccessToken = Environment.GetEnvironmentVariable("OCTO_ACCESS_TOKEN") };
var options = new TenantClientOptions { EndpointUri = new Uri(args[0]), TenantId = args[1] };
var operations = new CkOperationsClient(new TenantClient(options, accessToken));

try
{
    var page = await operations.ListOperationsAsync();
    Console.WriteLine($"{page.TotalCount} operations of tenant {args[1]}:");
    foreach (var operation in page.Items)
    {
        Console.WriteLine($"  {operation.OperationId} {operation.StateName} {operation.MethodId}");
    }

    var handle = new CkOperationHandle<JsonElement>(args[2], declaredErrorCodes: args[3..]);
    var progress = new Progress(operation => Console.WriteLine($"{operation.OperationId}: {operation.StateName}" +
        (operation.Progress is { } report ? $" {report.Percent}% {report.StageCode}" : string.Empty)));
    var result = await operations.WaitForOperationAsync(handle, progress,
        new CkOperationWaitOptions { DefaultPollInterval = TimeSpan.FromSeconds(1), WaitBeforeFirstRead = false });
    Console.WriteLine(result.IsSuccess ? $"Result: {result.Value}" : $"Failed: {result.Error!.Code}");
    return result.IsSuccess ? 0 : 1;
}
catch (ServiceClientResultException exception)
{
    Console.Error.WriteLine(ServiceProblem.TryParse(exception, out var problem) ? problem.ToDisplayText() : exception.Message);
}
catch (CkOperationQueryException exception)
{
    Console.Error.WriteLine($"Operation query failed: {exception.Code}");
}
catch (CkMethodCallException exception)
{
    Console.Error.WriteLine($"Operation failed with an undeclared error: {exception.Error.Code}");
}

return 1;

/// <summary>Prints each progress report as it comes, on the caller's thread.</summary>
internal sealed class Progress(Action<CkOperation> report) : IProgress<CkOperation>
{
    public void Report(CkOperation value) => report(value);
}
