namespace Allanor.Octo.Sdk.ServiceClient.AssetRepositoryServices.Files;

using System.Text;

/// <summary>
/// Encodes root well-known names and logical paths the way the file tree / file view endpoints expect:
/// each segment percent-encoded with <see cref="Uri.EscapeDataString"/>, joined by '/' preserving the
/// path route shape.
/// </summary>
internal static class FilePathEncoder
{
    /// <summary>Root well-known names that collide with literal endpoint segments and therefore cannot be addressed as roots.</summary>
    internal static readonly IReadOnlyCollection<string> ReservedRootNames = new[] { "capabilities", "zip", "items", "stats" };

    /// <summary>
    /// Splits a logical, forward-slash, root-relative path into its segments. An empty path yields an
    /// empty array; '.' and '..' segments are rejected as path traversal.
    /// </summary>
    internal static IReadOnlyList<string> Split(string path, string parameterName = "path")
    {
        // Null or empty means the root itself.
        if (string.IsNullOrEmpty(path)) return Array.Empty<string>();

        // Empty segments are dropped, so "/a//b/" splits into ["a", "b"].
        var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        foreach (var segment in segments)
        {
            // This check must happen here because Uri.EscapeDataString leaves '.' unescaped, so
            // ".." would reach the route unchanged.
            if (segment is "." or "..")
                throw new ArgumentException($"The path '{path}' must not contain '.' or '..' segments.", parameterName);
        }

        return segments;
    }

    /// <summary>
    /// Validates a root well-known name: non-blank, no slash, not bare '.' / '..', and not one of the
    /// reserved route segments. Returns the root unchanged when valid.
    /// </summary>
    internal static string ValidateRoot(string root)
    {
        // Whitespace-only names are rejected along with empty ones.
        if (string.IsNullOrWhiteSpace(root))
            throw new ArgumentException("The root well-known name must not be empty.", nameof(root));
        if (root.Contains('/') || root is "." or "..")
            throw new ArgumentException($"'{root}' is not a valid root well-known name.", nameof(root));
        // The match ignores case, so "ZIP" is rejected as well as "zip".
        if (ReservedRootNames.Contains(root, StringComparer.OrdinalIgnoreCase))
            throw new ArgumentException($"'{root}' is a reserved route segment and cannot be addressed as a root.", nameof(root));

        return root;
    }

    /// <summary>Encodes the root and each segment and joins them into a route path for the given root.</summary>
    internal static string EncodeRoute(string root, IReadOnlyList<string> segments)
    {
        var builder = new StringBuilder(Uri.EscapeDataString(ValidateRoot(root)));
        foreach (var segment in segments)
        {
            // Each segment is escaped on its own. A '/' inside a segment becomes %2F instead of
            // adding a level. For example, root "docs" with ["a b", "c"] gives "docs/a%20b/c".
            builder.Append('/').Append(Uri.EscapeDataString(segment));
        }

        return builder.ToString();
    }

    /// <summary>Joins raw (unencoded) segments with '/' to form a logical, root-relative path.</summary>
    internal static string Join(IEnumerable<string> segments) => string.Join("/", segments);
}
