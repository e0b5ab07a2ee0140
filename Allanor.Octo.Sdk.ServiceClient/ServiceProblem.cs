using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Allanor.Octo.Sdk.ServiceClient;

/// <summary>
/// Typed view of an RFC 7807 Problem Details body produced by the OCTO
/// services. Surfaced alongside <see cref="ServiceClientResultException"/>
/// so callers can branch on <see cref="Code"/> without re-parsing the raw
/// response. The HTTP status from the response is preserved so existing
/// callers that only key on the status code keep working.
/// </summary>
public sealed record ServiceProblem
{
  /// <summary>
  /// HTTP status from the response. Falls back to the exception's
  /// <see cref="ServiceClientResultException.HttpStatusCode"/> when the
  /// body omits the field.
  /// </summary>
  public required int Status { get; init; }

  /// <summary>
  /// Stable machine code (for example <c>"DuplicateIdentifier"</c>).
  /// <c>null</c> when the body does not carry one.
  /// </summary>
  public string? Code { get; init; }

  /// <summary>
  /// Short human-readable summary.
  /// </summary>
  public string? Title { get; init; }

  /// <summary>
  /// Longer human-readable explanation.
  /// </summary>
  public string? Detail { get; init; }

  /// <summary>
  /// Suggested retry delay in seconds.
  /// </summary>
  public int? RetryAfterSeconds { get; init; }

  /// <summary>
  /// Unknown requested group ids.
  /// </summary>
  public IReadOnlyList<string> UnknownGroupIds { get; init; } = [];

  /// <summary>
  /// Backend-defined id that blocks the requested operation.
  /// </summary>
  public string? ExistingMappingId { get; init; }

  /// <summary>
  /// Parses an RFC 7807 Problem Details body off a
  /// <see cref="ServiceClientResultException"/>. Returns the parsed
  /// instance when the content is JSON-shaped, <c>null</c> otherwise.
  /// When <see cref="ServiceClientResultException.ResponseContent"/> is empty
  /// the parser falls back to scanning the exception message for the
  /// first <c>{</c> boundary.
  /// </summary>
  public static bool TryParse(ServiceClientResultException exception, [NotNullWhen(true)] out ServiceProblem? problem)
  {
    ArgumentNullException.ThrowIfNull(exception);

    problem = null;
    var content = exception.ResponseContent;
    if (string.IsNullOrWhiteSpace(content))
    {
      // Everything from the first brace to the end of the message is parsed. Trailing text after
      // the JSON makes Parse throw, which ends in false.
      var braceIndex = exception.Message.IndexOf('{');
      if (braceIndex < 0)
      {
        return false;
      }

      content = exception.Message[braceIndex..];
    }

    try
    {
      using var doc = JsonDocument.Parse(content);
      var root = doc.RootElement;
      if (root.ValueKind != JsonValueKind.Object)
      {
        return false;
      }

      var code = ReadString(root, "code");
      var title = ReadString(root, "title");
      // The message field counts as detail only when a code is present. Without that rule, any
      // JSON object carrying just a message would pass the check below as a problem.
      var detail = ReadString(root, "detail") ?? (code != null
        ? ReadString(root, "message")
        : null);

      // At least one of code, title or detail must be present. Otherwise any JSON object, such as
      // an unrelated payload, would parse as a problem.
      if (code == null && title == null && detail == null)
      {
        return false;
      }

      // Status must be a JSON number that fits an int. A string like "409" or a value like 409.5
      // falls back to the exception's status code.
      problem = new ServiceProblem
      {
        Status = root.TryGetProperty("status", out var statusElement) &&
                 statusElement.ValueKind == JsonValueKind.Number &&
                 statusElement.TryGetInt32(out var status)
          ? status
          : (int)exception.HttpStatusCode,
        Code = code,
        Title = title,
        Detail = detail,
        RetryAfterSeconds = root.TryGetProperty("retryAfterSeconds", out var retryAfter) &&
                            retryAfter.ValueKind == JsonValueKind.Number &&
                            retryAfter.TryGetInt32(out var retrySeconds)
          ? retrySeconds
          : null,
        UnknownGroupIds = root.TryGetProperty("unknownGroupIds", out var unknownGroupIds) &&
                          unknownGroupIds.ValueKind == JsonValueKind.Array
          ? unknownGroupIds
            .EnumerateArray()
            .Where(e => e.ValueKind == JsonValueKind.String)
            .Select(e => e.GetString()!)
            .ToList()
          : [],
        ExistingMappingId = ReadString(root, "existingMappingId")
      };

      return true;
    }
    catch (JsonException)
    {
      // Only malformed JSON is turned into false; other exceptions propagate.
      return false;
    }
  }

  /// <summary>
  /// Composes a human-readable line combining title, detail and code.
  /// </summary>
  public string ToDisplayText()
  {
    var sb = new StringBuilder();
    // Example: "Conflict: Name taken (HTTP 409, code DuplicateIdentifier). Retry after 30 s".
    // Without a title it starts with "HTTP 409".
    sb.Append(Title ?? $"HTTP {Status}");
    if (!string.IsNullOrWhiteSpace(Detail))
    {
      sb.Append(": ").Append(Detail);
    }

    // Invariant culture keeps digits stable regardless of the current UI culture.
    sb.Append(" (HTTP ").Append(Status.ToString(CultureInfo.InvariantCulture));
    if (!string.IsNullOrWhiteSpace(Code))
    {
      sb.Append(", code ").Append(Code);
    }

    sb.Append(')');

    if (RetryAfterSeconds is { } seconds)
    {
      sb.Append(". Retry after ")
        .Append(seconds.ToString(CultureInfo.InvariantCulture))
        .Append(" s");
    }

    if (UnknownGroupIds.Count > 0)
    {
      sb.Append(". Unknown group ids: ")
        .Append(string.Join(", ", UnknownGroupIds));
    }

    if (!string.IsNullOrWhiteSpace(ExistingMappingId))
    {
      sb.Append(". Existing mapping id: ")
        .Append(ExistingMappingId);
    }

    return sb.ToString();
  }

  private static string? ReadString(JsonElement root, string name)
  {
    // Whitespace-only values read as absent, so they never count toward the code/title/detail
    // check.
    return root.TryGetProperty(name, out var element) &&
           element.ValueKind == JsonValueKind.String &&
           !string.IsNullOrWhiteSpace(element.GetString())
      ? element.GetString()
      : null;
  }
}
