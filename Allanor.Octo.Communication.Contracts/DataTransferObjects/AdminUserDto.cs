namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// The initial administrator user.
/// </summary>
public class AdminUserDto
{
}
