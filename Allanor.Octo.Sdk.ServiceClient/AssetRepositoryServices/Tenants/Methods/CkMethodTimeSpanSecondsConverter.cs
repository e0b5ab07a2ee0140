using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Tenants.Methods;

/// <summary>
/// Invocation-path <see cref="TimeSpan"/> convention (OPENMES-7389): every TimeSpan on the method-invocation path is
/// seconds — on the wire (input ticket, status) and as result payload — never an ISO-duration string. Applied
/// per property, so it cannot leak into other APIs that share these options instances.
/// </summary>
public sealed class CkMethodTimeSpanSecondsConverter : JsonConverter<TimeSpan>
{
    public override TimeSpan Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.Number:
                // Fractions are kept on read: 1.5 reads as 1500 ms but is written back as 1, so
                // sub-second values do not round-trip.
                return TimeSpan.FromSeconds(reader.GetDouble());
            // Numeric strings are accepted and parsed invariantly, so "2.5" means 2.5 s in any
            // locale. An ISO duration such as "PT5S" fails to parse and falls through to the
            // exception.
            case JsonTokenType.String when double.TryParse(reader.GetString(), NumberStyles.Float,
                CultureInfo.InvariantCulture, out double seconds):
                return TimeSpan.FromSeconds(seconds);
            default:
                throw new JsonException("A TimeSpan in seconds was expected.");
        }
    }

    // Whole seconds on write: any sub-second part is truncated.
    public override void Write(Utf8JsonWriter writer, TimeSpan value, JsonSerializerOptions options) =>
        writer.WriteNumberValue((long)value.TotalSeconds);
}
