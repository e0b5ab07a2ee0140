namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;

using System.Text;

/// <summary>
/// Extracts the download file name from a <c>Content-Disposition</c> header, honouring the RFC 6266
/// extended form <c>filename*=UTF-8''...</c>.
/// </summary>
internal static class ContentDispositionParser
{
    /// <summary>
    /// Returns the decoded file name from <paramref name="header"/>, or <c>null</c> when neither a RFC 5987
    /// extended nor a plain <c>filename</c> parameter is present or decodable. A well-formed <c>filename*</c> always
    /// wins over a simultaneous <c>filename</c>; a <c>filename*</c> that cannot be decoded falls through
    /// to the plain <c>filename</c> rather than losing the name.
    /// </summary>
    internal static string? GetFileName(string header)
    {
        // A null, empty or whitespace-only header yields null without scanning.
        if (string.IsNullOrWhiteSpace(header)) return null;

        string? plain = null;
        string? extended = null;
        foreach (var (name, value) in Parameters(header))
        {
            // The first decodable filename* and the first plain filename win. A filename* that
            // fails to decode leaves extended null, so a later filename* gets another chance.
            if (string.Equals(name, "filename*", StringComparison.OrdinalIgnoreCase) && extended is null)
                extended = DecodeExtended(value);
            else if (string.Equals(name, "filename", StringComparison.OrdinalIgnoreCase) && plain is null)
                plain = value;
        }

        // Prefer the extended form only when it decoded cleanly; otherwise fall back to the plain one.
        var chosen = !string.IsNullOrEmpty(extended) ? extended : plain;
        // An empty quoted value such as filename="" also yields null.
        return string.IsNullOrEmpty(chosen) ? null : chosen;
    }

    /// <summary>Splits the parameter tail after the <c>dispositiontype</c> into name / value pairs.</summary>
    private static IEnumerable<(string Name, string Value)> Parameters(string header)
    {
        var i = 0;
        // Skip the disposition type ("attachment", "inline", ...).
        while (i < header.Length && header[i] != ';') i++;

        while (i < header.Length)
        {
            i++; // past ';'
            while (i < header.Length && char.IsWhiteSpace(header[i])) i++;
            var nameStart = i;
            while (i < header.Length && header[i] != '=' && header[i] != ';') i++;
            var name = header[nameStart..i].Trim();

            // A parameter without '=' is skipped and not yielded.
            if (i < header.Length && header[i] == '=')
            {
                i++; // past '='
                while (i < header.Length && char.IsWhiteSpace(header[i])) i++;

                string value;
                if (i < header.Length && header[i] == '"')
                {
                    i++; // past opening quote
                    var sb = new StringBuilder();
                    while (i < header.Length && header[i] != '"')
                    {
                        // A backslash takes the next character literally, so "a\"b" yields a"b
                        // rather than ending at the escaped quote.
                        if (header[i] == '\\' && i + 1 < header.Length) i++; // unescape quoted-pair
                        sb.Append(header[i]);
                        i++;
                    }
                    i++; // past closing quote
                    value = sb.ToString();
                    // Scan past any stray bytes after a closing quote to the next ';' so a malformed
                    // `filename="a" junk` yields `a`, not a value polluted with `a" junk`.
                    while (i < header.Length && header[i] != ';') i++;
                }
                else
                {
                    var valueStart = i;
                    while (i < header.Length && header[i] != ';') i++;
                    value = header[valueStart..i].Trim();
                }

                // Pairs with an empty name, such as "; =x", are dropped.
                if (name.Length > 0) yield return (name, value);
            }
        }
    }

    /// <summary>Decodes an RFC 5987 ext-value: <c>charset'[language]'%xx...</c>.</summary>
    private static string? DecodeExtended(string value)
    {
        var firstQuote = value.IndexOf('\'');
        // Anything between the two quotes is the language tag and is ignored. For example,
        // UTF-8'en'a%20b decodes to "a b".
        var secondQuote = firstQuote < 0 ? -1 : value.IndexOf('\'', firstQuote + 1);
        if (firstQuote < 0 || secondQuote < 0) return null;

        var charset = value[..firstQuote];
        var encoded = value[(secondQuote + 1)..];
        // Only ISO-8859-1 is treated specially. Every other charset label is decoded as UTF-8.
        var encoding = string.Equals(charset, "ISO-8859-1", StringComparison.OrdinalIgnoreCase)
            ? Encoding.Latin1
            : Encoding.UTF8;

        var bytes = new List<byte>(encoded.Length);
        for (var p = 0; p < encoded.Length; p++)
        {
            var c = encoded[p];
            if (c == '%')
            {
                // A '%' needs two hex digits after it. "%4" or "%zz" rejects the whole value, so
                // the plain filename is used instead.
                if (p + 2 >= encoded.Length || !IsHex(encoded[p + 1]) || !IsHex(encoded[p + 2]))
                    return null;
                // "%C3%A9" adds bytes C3 and A9, which UTF-8 later decodes to "é".
                bytes.Add(Convert.ToByte(encoded.Substring(p + 1, 2), 16));
                p += 2;
            }
            else
            {
                // Literal characters are re-encoded in the declared charset, so they can mix with
                // the percent-encoded bytes.
                bytes.AddRange(encoding.GetBytes(c.ToString()));
            }
        }

        var decoded = bytes.ToArray();
        // Latin-1 maps every byte to a character, so this path cannot fail.
        if (!ReferenceEquals(encoding, Encoding.UTF8)) return encoding.GetString(decoded);

        try
        {
            // Throwing UTF-8 decoder (throwOnInvalidBytes: true) so malformed / wrong-charset input is
            // surfaced instead of silently becoming U+FFFD replacement characters.
            return new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: true).GetString(decoded);
        }
        catch (DecoderFallbackException)
        {
            return null;
        }
    }

    /// <summary>Whether <paramref name="c"/> is an ASCII hexadecimal digit.</summary>
    private static bool IsHex(char c) => c is (>= 'A' and <= 'F') or (>= 'a' and <= 'f') or (>= '0' and <= '9');
}
