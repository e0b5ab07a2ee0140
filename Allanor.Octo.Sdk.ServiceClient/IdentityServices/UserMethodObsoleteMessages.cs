namespace Allanor.Octo.Sdk.ServiceClient.IdentityServices;

/// <summary>
/// <c>[Obsolete]</c> messages for the user methods superseded by the generated
/// <c>RtUserMethodClient</c> (docs/method-client-migration-guide.md). They live here rather than on
/// the interface because <c>[Obsolete]</c> on an interface declaration does not reach the
/// implementation call sites. The generated method client methods carry their own <c>[Obsolete]</c>.
/// </summary>
internal static class UserMethodObsoleteMessages
{
  /// <summary>
  /// Suffix and PasswordSuffix read the same except for the trailing reference. Both point to the
  /// [3.2,4.0) range.
  /// </summary>
  private const string Suffix =
    " generated from System.Identity-[3.2,4.0) (construction-kits.yaml); the REST method keeps " +
    "working during its REST window. See docs/method-client-migration-guide.md (AB#8416).";

  private const string PasswordSuffix =
    " generated from System.Identity-[3.2,4.0) (construction-kits.yaml); the REST method keeps " +
    "working during its REST window. See docs/method-client-migration-guide.md (AB#8860).";

  public const string AddRoleToUser = $"Use RtUserMethodClient.AddRoleAsync{Suffix}";

  public const string RemoveRoleFromUser = $"Use RtUserMethodClient.RemoveRoleAsync{Suffix}";

  /// <summary>
  /// CreateUser uses PasswordSuffix, like ResetPassword, rather than Suffix, which the role methods
  /// use.
  /// </summary>
  public const string CreateUser = $"Use RtUserMethodClient.CreateUserAsync{PasswordSuffix}";

  public const string ResetPassword = $"Use RtUserMethodClient.ResetPasswordAsync{PasswordSuffix}";
}
