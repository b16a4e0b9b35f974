/*
 * Fixed settings the device-extension host reads for the VertX extension: discovery port, section
 * id and the type name passed in.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.DeviceExtension.VertX
{
    public class VertXExtensionConfig : IExtensionConfig
    {
        /// <summary>
        /// Builds a new one-element array on every read, so callers cannot change the port list
        /// seen by others.
        /// </summary>
        public ushort[] DiscoveryPorts => new ushort[] { VertXDiscovery.VERTX_DISCOVERYPORT };
        public int ExtensionSectionId { get { return 3; } }
        public string FullName { get { return m_sTypeFullName; } }

        private readonly string m_sTypeFullName;

        public VertXExtensionConfig(string sTypeFullName)
        {
            m_sTypeFullName = sTypeFullName;
        }
    }
}
