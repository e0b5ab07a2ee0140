/*
 * Each deprecation message is built at compile time from a "Use <replacement>" prefix and one of
 * five version suffixes, and each suffix ends in the shared Window text. The result is one
 * constant string per method, which can be passed as an attribute argument. The suffix for a
 * message names the System.Identity range its replacement comes from, and methods of the same
 * replacement client can need different suffixes.
 */
namespace Allanor.Octo.Sdk.ServiceClient.IdentityServices;

/// <summary>
/// <c>[Obsolete]</c> messages for the methods on identity services that are superseded by
/// generated method clients (docs/method-client-migration-guide.md). They live here rather than on
/// the interface: <c>[Obsolete]</c> on an interface declaration does not reach implementation call
/// sites. The generated method client methods carry their own <c>[Obsolete]</c>.
/// </summary>
internal static class IdentityMethodObsoleteMessages
{
  /// <summary>
  /// Starts with a space so it follows the closing parenthesis of a version range directly. It is a
  /// plain concatenation of literals, so it stays a constant expression.
  /// </summary>
  private const string Window =
    " (construction-kits.yaml); the REST method keeps working during its REST window. See " +
    "docs/method-client-migration-guide.md (AB#9044).";

  /// <summary>
  /// Each suffix starts with a space and embeds Window; a constant interpolated string compiles
  /// only because every hole is itself a const string. In interval notation, [3.3,4.0) includes 3.3
  /// and excludes 4.0.
  /// </summary>
  private const string V33 = $" generated from System.Identity-[3.3,4.0){Window}";
  private const string V34 = $" generated from System.Identity-[3.4,4.0){Window}";
  private const string V35 = $" generated from System.Identity-[3.5,4.0){Window}";
  private const string V37 = $" generated from System.Identity-[3.7,4.0){Window}";
  private const string V38 = $" generated from System.Identity-[3.8,4.0){Window}";

  /// <summary>
  /// Group create, update and delete take the 3.7 suffix, while the role and membership messages
  /// below take 3.3.
  /// </summary>
  public const string CreateGroup = $"Use RtGroupMethodClient.CreateGroupAsync{V37}";
  public const string UpdateGroup = $"Use RtGroupMethodClient.UpdateGroupAsync{V37}";
  public const string DeleteGroup = $"Use RtGroupMethodClient.DeleteGroupAsync{V37}";
  public const string UpdateGroupRoles = $"Use RtGroupMethodClient.SetRolesAsync{V33}";

  /// <summary>
  /// Adding or removing a user or a client maps to the same two member methods, and the text in
  /// parentheses tells which memberKind to pass, for example "Use
  /// RtGroupMethodClient.AddMemberAsync (memberKind Client) generated from
  /// System.Identity-[3.3,4.0) (construction-kits.yaml); ...".
  /// </summary>
  public const string AddUserToGroup =
    $"Use RtGroupMethodClient.AddMemberAsync (memberKind User){V33}";

  public const string RemoveUserFromGroup =
    $"Use RtGroupMethodClient.RemoveMemberAsync (memberKind User){V33}";

  public const string AddClientToGroup =
    $"Use RtGroupMethodClient.AddMemberAsync (memberKind Client){V33}";

  public const string RemoveClientFromGroup =
    $"Use RtGroupMethodClient.RemoveMemberAsync (memberKind Client){V33}";

  public const string AddGroupToGroup = $"Use RtGroupMethodClient.AddChildGroupAsync{V33}";
  public const string RemoveGroupFromGroup = $"Use RtGroupMethodClient.RemoveChildGroupAsync{V33}";

  /// <summary>
  /// Client create, update and delete take 3.8, but roles and overlays on the same client type take
  /// 3.3, so check the suffix for each method before copying a neighbouring line.
  /// </summary>
  public const string CreateClient = $"Use RtClientMethodClient.CreateClientAsync{V38}";
  public const string UpdateClient = $"Use RtClientMethodClient.UpdateClientAsync{V38}";
  public const string DeleteClient = $"Use RtClientMethodClient.DeleteClientAsync{V38}";
  public const string UpdateClientRoles = $"Use RtClientMethodClient.SetRolesAsync{V33}";
  public const string AddRoleToClient = $"Use RtClientMethodClient.AddRoleAsync{V33}";
  public const string RemoveRoleFromClient = $"Use RtClientMethodClient.RemoveRoleAsync{V33}";
  public const string ApplyClientOverlay = $"Use RtClientMethodClient.ApplyOverlayUrisAsync{V33}";
  public const string CleanOverlayEntries = $"Use RtClientMethodClient.CleanOverlayEntriesAsync{V33}";

  /// <summary>
  /// Client secrets here and API resource secrets further down all take 3.4 and map create, update
  /// and delete to Add, Update and Remove.
  /// </summary>
  public const string CreateApiSecretForClient = $"Use RtClientMethodClient.AddSecretAsync{V34}";
  public const string UpdateApiSecretClient = $"Use RtClientMethodClient.UpdateSecretAsync{V34}";
  public const string DeleteApiSecretClient = $"Use RtClientMethodClient.RemoveSecretAsync{V34}";

  /// <summary>
  /// All four tenant provisioning messages take 3.5, and their targets speak of mirrors rather than
  /// clients in tenants.
  /// </summary>
  public const string ProvisionClientInExistingTenants =
    $"Use RtClientMethodClient.ProvisionMirrorsAsync{V35}";

  public const string ProvisionClientInTenant =
    $"Use RtClientMethodClient.ProvisionMirrorInTenantAsync{V35}";

  public const string UnprovisionClientFromTenant =
    $"Use RtClientMethodClient.RemoveMirrorAsync{V35}";

  public const string SetClientAutoProvisionInChildTenants =
    $"Use RtClientMethodClient.SetMirrorAutoProvisionAsync{V35}";

  public const string CreateRole = $"Use RtRoleMethodClient.CreateRoleAsync{V37}";
  public const string UpdateRole = $"Use RtRoleMethodClient.UpdateRoleAsync{V37}";
  public const string DeleteRole = $"Use RtRoleMethodClient.DeleteRoleAsync{V37}";

  public const string CreateApiScope = $"Use RtApiScopeMethodClient.CreateApiScopeAsync{V37}";
  public const string UpdateApiScope = $"Use RtApiScopeMethodClient.UpdateApiScopeAsync{V37}";
  /// <summary>
  /// The constant is named DeleteScope although its target is DeleteApiScopeAsync.
  /// </summary>
  public const string DeleteScope = $"Use RtApiScopeMethodClient.DeleteApiScopeAsync{V37}";
  public const string CreateApiResource = $"Use RtApiResourceMethodClient.CreateApiResourceAsync{V37}";
  public const string UpdateApiResource = $"Use RtApiResourceMethodClient.UpdateApiResourceAsync{V37}";
  public const string DeleteApiResource = $"Use RtApiResourceMethodClient.DeleteApiResourceAsync{V37}";

  public const string CreateApiSecretForApiResource =
    $"Use RtApiResourceMethodClient.AddSecretAsync{V34}";

  public const string UpdateApiSecretApiResource =
    $"Use RtApiResourceMethodClient.UpdateSecretAsync{V34}";

  public const string DeleteApiSecretApiResource =
    $"Use RtApiResourceMethodClient.RemoveSecretAsync{V34}";

  /// <summary>
  /// Grant, revoke and enforcement mode take 3.4, and the enforcement mode target lives on the data
  /// policy client.
  /// </summary>
  public const string GrantDataPermissionToRole =
    $"Use RtDataPermissionMethodClient.GrantToRoleAsync{V34}";

  public const string RevokeDataPermissionFromRole =
    $"Use RtDataPermissionMethodClient.RevokeFromRoleAsync{V34}";

  public const string SetDataPolicyEnforcementMode =
    $"Use RtDataPolicyMethodClient.SetEnforcementModeAsync{V34}";

  public const string CreateDataPermission =
    $"Use RtDataPermissionMethodClient.CreateDataPermissionAsync{V38}";

  public const string DeleteDataPermission =
    $"Use RtDataPermissionMethodClient.DeleteDataPermissionAsync{V38}";

  public const string CreateDataPolicy = $"Use RtDataPermissionMethodClient.CreatePolicyAsync{V38}";
  public const string DeleteDataPolicy = $"Use RtDataPolicyMethodClient.DeleteDataPolicyAsync{V38}";

  public const string CreateExternalTenantUserMapping =
    $"Use RtExternalTenantUserMappingMethodClient.CreateMappingAsync{V35}";

  /// <summary>
  /// This produces the same text as CreateExternalTenantUserMapping, because both point to
  /// CreateMappingAsync with the 3.5 suffix.
  /// </summary>
  public const string GrantExternalTenantUser =
    $"Use RtExternalTenantUserMappingMethodClient.CreateMappingAsync{V35}";

  /// <summary>
  /// Mapping update and delete take 3.8, while creating mappings and the provisioning messages
  /// below take 3.5.
  /// </summary>
  public const string UpdateExternalTenantUserMapping =
    $"Use RtExternalTenantUserMappingMethodClient.UpdateMappingAsync{V38}";

  public const string DeleteExternalTenantUserMapping =
    $"Use RtExternalTenantUserMappingMethodClient.DeleteMappingAsync{V38}";

  /// <summary>
  /// Two interpolated pieces are joined with +, and the suffix comes only at the end, so the
  /// version range appears once after the second method name.
  /// </summary>
  public const string CreateAdminProvisioningMapping =
    $"Use RtExternalTenantUserMappingMethodClient.ProvisionAdminAsync or " +
    $"ProvisionAdminWithGroupsAsync{V35}";

  public const string ProvisionCurrentUser =
    $"Use RtExternalTenantUserMappingMethodClient.ProvisionCurrentUserAsync{V35}";

  public const string DeleteAdminProvisioningMapping =
    $"Use RtExternalTenantUserMappingMethodClient.RemoveAdminProvisioningAsync{V35}";

  /// <summary>
  /// The Google provider client is named only as an example; each provider message points to the
  /// client of the concrete type and takes 3.8.
  /// </summary>
  public const string CreateIdentityProvider =
    $"Use the method client of the concrete provider type, e.g. " +
    $"RtGoogleIdentityProviderMethodClient.CreateIdentityProviderAsync{V38}";

  public const string UpdateIdentityProvider =
    $"Use the method client of the concrete provider type, e.g. " +
    $"RtGoogleIdentityProviderMethodClient.UpdateIdentityProviderAsync{V38}";

  public const string DeleteIdentityProvider =
    $"Use the method client of the concrete provider type, e.g. " +
    $"RtGoogleIdentityProviderMethodClient.DeleteIdentityProviderAsync{V38}";

  public const string CreateEmailDomainGroupRule =
    $"Use RtEmailDomainGroupRuleMethodClient.CreateEmailDomainGroupRuleAsync{V38}";

  public const string UpdateEmailDomainGroupRule =
    $"Use RtEmailDomainGroupRuleMethodClient.UpdateEmailDomainGroupRuleAsync{V38}";

  public const string DeleteEmailDomainGroupRule =
    $"Use RtEmailDomainGroupRuleMethodClient.DeleteEmailDomainGroupRuleAsync{V38}";
}
