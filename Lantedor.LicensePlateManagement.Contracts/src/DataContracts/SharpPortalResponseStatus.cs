/*
 * Outcome codes for a SharpPortal operation, numbered by position from Success at 0 to
 * LprRoleNotRunning at 9.
 */
using Lantedor.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [BackwardCompatibilityIgnore(true)]
    public enum SharpPortalResponseStatus
    {
        Success,
        Error,
        Timeout,
        InvalidAddress,
        InvalidPortNumber,
        InvalidCertificate,
        InvalidHttpsConnectionPort,
        InvalidCredentials,
        UnreachableSharpPortal,
        LprRoleNotRunning,
    }
}
