/*
 * Turns a list of GraphQL errors into one method error by taking the first error whose extensions
 * hold a non-blank code. Read walks the errors, pulls that error's parameters and details
 * extensions, and hands them to ReadParameters and ReadDetails. Both route every value through
 * AsString, so JSON elements and plain CLR values such as dictionaries, lists and primitives are
 * handled alike. Values of any other shape yield empty collections.
 */
namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Derives the <see cref="CkMethodError"/> of a method invocation from the raw GraphQL errors (OPENMES-7389, invariant #13):
/// primary is the aggregate <c>errorCode</c>/<c>errorParameters</c> extension (the always-set piece of the state-4 record),
/// with the structured <c>details</c> as elaboration. No RestSDK-side map, no client-side definition-id derivation — the
/// codes arrive verbatim from the kernel's structured payload.
/// </summary>
public static class CkMethodErrorReader
{
    /// <summary>
    /// The same code and parameters keys are used both at the top level of an error's extensions
    /// and inside each details entry.
    /// </summary>
    private const string CodeKey = "code";
    private const string ParametersKey = "parameters";
    private const string DetailsKey = "details";

    /// <summary>
    /// Reads the error of the first error carrying a structured code; <c>null</c> when the errors carry no structured method
    /// error (protocol/transport errors). The aggregate <c>errorCode</c>/<c>errorParameters</c> is the primary code for every
    /// state-4 record (it has no declared paths and is always set) — derivation never depends on <c>details</c>.
    /// </summary>
    public static CkMethodError? Read(IReadOnlyList<GraphQL.GraphQLError>? errors)
    {
        if (errors is null)
        {
            return null;
        }

        foreach (GraphQL.GraphQLError graphQlError in errors)
        {
            // Errors without extensions or without a code key are skipped, so a protocol error
            // listed before a method error does not hide it.
            if (graphQlError.Extensions is null ||
                !graphQlError.Extensions.TryGetValue(CodeKey, out object? code))
            {
                continue;
            }

            string? codeValue = AsString(code);
            // A code that is null, JSON null or whitespace also skips the error; a code sent as
            // the JSON number 42 becomes the text "42" and is accepted.
            if (string.IsNullOrWhiteSpace(codeValue))
            {
                continue;
            }

            // A missing key leaves the value null, which the readers below turn into an empty
            // collection.
            graphQlError.Extensions.TryGetValue(ParametersKey, out object? parameters);
            graphQlError.Extensions.TryGetValue(DetailsKey, out object? details);
            // A null message becomes empty text, and returning here means errors after the first
            // match are never read.
            return new CkMethodError(codeValue, graphQlError.Message ?? string.Empty,
                ReadParameters(parameters),
                ReadDetails(details));
        }

        return null;
    }

    private static IReadOnlyDictionary<string, string> ReadParameters(object? value)
    {
        // Ordinal keys mean parameter names that differ only in case stay separate entries.
        Dictionary<string, string> result = new(StringComparer.Ordinal);
        switch (value)
        {
            // Only a JSON object or a string-keyed dictionary contributes; values that are null or
            // JSON null are dropped, and nested objects keep their raw JSON text.
            case System.Text.Json.JsonElement { ValueKind: System.Text.Json.JsonValueKind.Object } json:
                foreach (System.Text.Json.JsonProperty property in json.EnumerateObject())
                {
                    string? parameterValue = AsString(property.Value);
                    if (parameterValue is not null)
                    {
                        result[property.Name] = parameterValue;
                    }
                }
                break;
            case IDictionary<string, object?> dictionary:
                foreach (KeyValuePair<string, object?> entry in dictionary)
                {
                    string? parameterValue = AsString(entry.Value);
                    if (parameterValue is not null)
                    {
                        result[entry.Key] = parameterValue;
                    }
                }
                break;
        }

        return result;
    }

    private static IReadOnlyList<CkMethodErrorDetail> ReadDetails(object? value)
    {
        // Entries are first gathered as plain objects so JSON arrays and CLR lists share the loop
        // below.
        List<object?> entries = [];
        switch (value)
        {
            case System.Text.Json.JsonElement { ValueKind: System.Text.Json.JsonValueKind.Array } json:
                entries.AddRange(json.EnumerateArray().Cast<object?>());
                break;
            // Strings are excluded because they would otherwise be enumerated character by
            // character.
            case System.Collections.IEnumerable enumerable and not string:
                entries.AddRange(enumerable.Cast<object?>());
                break;
        }

        List<CkMethodErrorDetail> details = [];
        foreach (object? entry in entries)
        {
            object? entryCode = null;
            object? entryParameters = null;
            // An entry that is neither a JSON object nor a dictionary leaves the code null and is
            // dropped below.
            switch (entry)
            {
                case System.Text.Json.JsonElement { ValueKind: System.Text.Json.JsonValueKind.Object } json:
                    if (json.TryGetProperty(CodeKey, out System.Text.Json.JsonElement entryCodeElement))
                    {
                        entryCode = entryCodeElement;
                    }
                    if (json.TryGetProperty(ParametersKey, out System.Text.Json.JsonElement entryParametersElement))
                    {
                        entryParameters = entryParametersElement;
                    }
                    break;
                case IDictionary<string, object?> dictionary:
                    dictionary.TryGetValue(CodeKey, out entryCode);
                    dictionary.TryGetValue(ParametersKey, out entryParameters);
                    break;
            }

            // A detail without a usable code is skipped instead of failing the whole read.
            string? codeValue = AsString(entryCode);
            if (string.IsNullOrWhiteSpace(codeValue))
            {
                continue;
            }

            details.Add(new CkMethodErrorDetail(codeValue, ReadParameters(entryParameters)));
        }

        return details;
    }

    /// <summary>
    /// JSON strings unwrap, JSON null or undefined give null, other JSON kinds give their raw text,
    /// booleans become lower-case, and formattable values use the invariant culture, so 1.5 never
    /// becomes "1,5".
    /// </summary>
    private static string? AsString(object? value) =>
        value switch
        {
            null => null,
            string text => text,
            System.Text.Json.JsonElement { ValueKind: System.Text.Json.JsonValueKind.String } json => json.GetString(),
            System.Text.Json.JsonElement { ValueKind: System.Text.Json.JsonValueKind.Undefined or System.Text.Json.JsonValueKind.Null } => null,
            System.Text.Json.JsonElement json => json.GetRawText(),
            bool flag => flag ? "true" : "false",
            IFormattable formattable => formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
}
