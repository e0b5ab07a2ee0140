/*
 * Reuses the authorization option settings as authenticator options, adding no members.
 */
using Allanor.Octo.Sdk.ServiceClient.Authorization;

namespace Allanor.Octo.Sdk.ServiceClient.Authentication;

public class AuthenticatorOptions : AuthorizationOptions
{}
