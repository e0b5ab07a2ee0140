namespace Allanor.Octo.Communication.Contracts.DataTransferObjects;

/// <summary>
/// Result of rotating an adapter's service account secret.
/// </summary>
public class RotateServiceAccountSecretResultDto
{
}
