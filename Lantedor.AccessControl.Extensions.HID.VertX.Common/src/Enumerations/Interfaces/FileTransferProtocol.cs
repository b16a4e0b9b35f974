namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;

/// <summary>
/// Implicit values: FTP is 0 and is the default, SCP is 1.
/// </summary>
public enum FileTransferProtocol
{
    /// <summary>
    /// FTP
    /// </summary>
    FTP,

    /// <summary>
    /// Secure copy protocol
    /// </summary>
    SCP
}
