/*
 * Supplies the SMC extension's fixed settings: discovery on port 2000, section id 6, and the full
 * type name given at construction. DiscoveryPorts builds a new array on each access, so a caller
 * that changes it affects no one else.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

    /// <summary>
    /// Implementation of the IExtensionConfig interface for the SMC extension
    /// </summary>
    public class SMCExtensionConfig : IExtensionConfig
    {
        #region IExtensionConfig Members

        public ushort[] DiscoveryPorts => new ushort[] { 2000 };
        public int ExtensionSectionId => 6;
        public string FullName => m_sTypeFullName;
        private readonly string m_sTypeFullName;

        #endregion IExtensionConfig Members

        public SMCExtensionConfig(string sTypeFullName)
        {
            m_sTypeFullName = sTypeFullName;
        }
    }
}
