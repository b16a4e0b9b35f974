using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
    /// <summary>
    /// All protocolos supported by device extension.
    /// </summary>
    [Flags]
    public enum CommunicationProtocols
    {
        /// <summary>
        /// Device is using no communication protocol
        /// </summary>
        None = 0,

        /// <summary>
        /// Device is using the Ssh protocol to communicate.
        /// </summary>
        SSH = 1,

        /// <summary>
        /// Device is using the Telnet protocol to communicate.
        /// </summary>
        Telnet = 1 << 1,

        /// <summary>
        /// Device is using FTP
        /// </summary>
        FTP = 1 << 2,

        /// <summary>
        /// Device is using the SSL protocol to communicate.
        /// </summary>
        SSL = 1 << 3,

        // What the secure driver reads from the unit's web configuration; no file gives their bits, so they take the
        // next free ones (the tree's own).
        Http = 1 << 4,
        Api = 1 << 5,
        OpinOverTls = 1 << 6,
        AdminAccessDisabled = 1 << 7
    }
}
