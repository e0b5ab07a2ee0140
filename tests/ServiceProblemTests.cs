/*
 * Tests ServiceProblem.TryParse, which reads a problem description from the response body of a
 * failed service call, and ToDisplayText, which renders it as one line. The cases cover extra
 * fields, status fallbacks and bodies that are not problems.
 */
using System.Net;
using Allanor.Octo.Sdk.ServiceClient;
using Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;
using Xunit;

public class ServiceProblemTests
{
    [Fact]
    public void ReadsTheResponseBodyOfAResultException()
    {
        // retryAfterSeconds becomes "Retry after 30 s." and the non-string 2 is dropped from the
        // unknown group ids.
        var exception = new ServiceClientResultException("Conflict", HttpStatusCode.Conflict, null)
        {
            ResponseContent = """{"status":409,"code":"DuplicateIdentifier","title":"Conflict","detail":"Name taken","retryAfterSeconds":30,"unknownGroupIds":["g1",2,"g2"]}"""
        };

        Assert.True(ServiceProblem.TryParse(exception, out var problem));
        Assert.Equal("Conflict: Name taken (HTTP 409, code DuplicateIdentifier). Retry after 30 s. Unknown group ids: g1, g2",
            problem.ToDisplayText());
    }

    [Fact]
    public void FallsBackToTheMessageAndTheExceptionStatus()
    {
        // The body's status is a string and there is no detail, so the display text is just the
        // title with the HTTP status.
        var exception = new FilesApiException("NotFound", HttpStatusCode.NotFound, """{"status":"404","title":"Missing"}""");

        Assert.True(ServiceProblem.TryParse(exception, out var problem));
        Assert.Equal("Missing (HTTP 404)", problem.ToDisplayText());
    }

    /// <summary>
    /// An object with neither title nor code, a non-object, trailing text after the JSON and plain
    /// text are all refused.
    /// </summary>
    [Theory]
    [InlineData("""{"message":"no code, so no detail"}""")]
    [InlineData("""["title"]""")]
    [InlineData("""{"title":"x"} trailing""")]
    [InlineData("not json at all")]
    public void RejectsWhatIsNoProblem(string body)
    {
        var exception = new ServiceClientResultException("failed", HttpStatusCode.BadRequest, null) { ResponseContent = body };

        // On refusal the out value is null.
        Assert.False(ServiceProblem.TryParse(exception, out var problem));
        Assert.Null(problem);
    }

    [Fact]
    public void TakesTheMessageAsDetailOnlyBesideACode()
    {
        // Without a title the text starts with "HTTP 400"; message counts as detail only because a
        // code is present, and existingMappingId is appended.
        var exception = new ServiceClientResultException("failed", HttpStatusCode.BadRequest, null)
        {
            ResponseContent = """{"code":"Invalid","message":"Name is empty","existingMappingId":"m1"}"""
        };

        Assert.True(ServiceProblem.TryParse(exception, out var problem));
        Assert.Equal("HTTP 400: Name is empty (HTTP 400, code Invalid). Existing mapping id: m1", problem.ToDisplayText());
    }
}
