namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>What a driver must redo on the unit once it runs a firmware other than the one last seen.</summary>
    public class PostFirmwareUpgradeOperations
    {
        /// <summary>The unsafe protocols (telnet, FTP, SSH) are set again as the driver needs them.</summary>
        public bool ToggleUnsafeProtocols { get; set; }

        /// <summary>The interface boards get the firmware that goes with the unit's.</summary>
        public bool InterfaceUpdate { get; set; }

        /// <summary>The interface boards are discovered again.</summary>
        public bool InterfaceDiscovery { get; set; }
    }
}
