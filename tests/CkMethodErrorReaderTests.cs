/*
 * Tests for CkMethodErrorReader.Read, which picks the first GraphQL error whose extensions carry a
 * non-blank code and turns it into a CkMethodError. The tests feed extensions in two forms. One
 * form is parsed by System.Text.Json, where nested values arrive as JsonElement; the other is
 * built as plain dictionaries and lists. Parameter values of either form become strings, and null
 * values and entries without a usable code are dropped.
 */
using System.Text.Json;
using Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;
using GraphQL;
using Xunit;

public class CkMethodErrorReaderTests
{
    [Fact]
    public void ReadsTheFirstCodedErrorOfJsonExtensions()
    {
        // Deserializing into Dictionary<string, object?> leaves every value as a JsonElement, so
        // this case covers the JSON-backed path of the reader.
        var extensions = JsonSerializer.Deserialize<Dictionary<string, object?>>(
            """{"code":"PN.OPCUA.BROWSE.NOTFOUND","parameters":{"node":"n1","depth":2,"deep":true,"none":null},"details":[{"code":"PN.NODE","parameters":{"id":"n1"}},{"code":" "}]}""");
        // The first error has no extensions and the second a blank code, so both are skipped. The
        // third is read and the fourth is never reached.
        var errors = new[]
        {
            new GraphQLError { Message = "transport", Extensions = null },
            new GraphQLError { Message = "blank", Extensions = new() { ["code"] = "  " } },
            new GraphQLError { Message = "Browse failed", Extensions = extensions },
            new GraphQLError { Message = "later", Extensions = new() { ["code"] = "LATER" } },
        };

        var error = CkMethodErrorReader.Read(errors)!;

        Assert.Equal("PN.OPCUA.BROWSE.NOTFOUND", error.Code);
        Assert.Equal("Browse failed", error.Message);
        // The number 2 and the boolean true are expected as "2" and "true", and the null "none" is
        // absent.
        Assert.Equal(new Dictionary<string, string> { ["node"] = "n1", ["depth"] = "2", ["deep"] = "true" }, error.Parameters);
        // The detail with the code " " is dropped, which leaves one detail.
        var detail = Assert.Single(error.Details);
        Assert.Equal("PN.NODE", detail.Code);
        Assert.Equal("n1", detail.Parameters["id"]);
    }

    [Fact]
    public void ReadsDictionaryExtensions()
    {
        var errors = new[]
        {
            new GraphQLError
            {
                // A null message is expected to become an empty string.
                Message = null,
                Extensions = new()
                {
                    ["code"] = "LIMIT",
                    ["parameters"] = new Dictionary<string, object?> { ["max"] = 1.5, ["on"] = false, ["skip"] = null },
                    ["details"] = new List<object?>
                    {
                        new Dictionary<string, object?> { ["code"] = "LIMIT.MAX", ["parameters"] = new Dictionary<string, object?> { ["max"] = 3 } },
                        new Dictionary<string, object?> { ["parameters"] = new Dictionary<string, object?>() },
                        "not an entry",
                    },
                },
            },
        };

        var error = CkMethodErrorReader.Read(errors)!;

        Assert.Equal(string.Empty, error.Message);
        // The double 1.5 becomes "1.5" and false becomes lower-case "false", matching the JSON
        // form of the first test; the null "skip" is dropped.
        Assert.Equal(new Dictionary<string, string> { ["max"] = "1.5", ["on"] = "false" }, error.Parameters);
        // The detail without a code and the plain string entry are both dropped.
        var detail = Assert.Single(error.Details);
        Assert.Equal("3", detail.Parameters["max"]);
    }

    [Fact]
    public void GivesNullWithoutACodedError()
    {
        Assert.Null(CkMethodErrorReader.Read(null));
        // An error whose extensions lack "code" yields no result at all, not a CkMethodError with
        // an empty code.
        Assert.Null(CkMethodErrorReader.Read([new GraphQLError { Message = "x", Extensions = new() { ["other"] = "y" } }]));
    }
}
