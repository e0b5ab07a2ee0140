/*
 * Declares one setup operation that adds an admin user described by an AdminUserDto.
 */
using Allanor.Octo.Communication.Contracts.DataTransferObjects;

namespace Allanor.Octo.Sdk.ServiceClient.IdentityServices;

public interface IIdentityServicesSetupClient : IServiceClient
{
  Task AddAdminUser(AdminUserDto adminUserDto);
}
