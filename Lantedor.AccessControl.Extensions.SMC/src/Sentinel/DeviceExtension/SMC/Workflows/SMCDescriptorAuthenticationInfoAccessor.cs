/*
 * Builds Talrorix authentication info for an SMC unit by combining connection details from an
 * SMCDescriptor with credentials. The unit's credentials are captured once at construction, so
 * later changes to the unit are not seen. The XML overload builds the descriptor and uses those
 * captured credentials.
 */
using System.Security;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    public sealed class SMCDescriptorAuthenticationInfoAccessor : IAuthenticationInfoAccessor
    {
        private readonly string m_username;
        private readonly string m_password;

        public SMCDescriptorAuthenticationInfoAccessor(IBOAccessControlUnit boUnit)
        {
            m_username = boUnit.Username;
            // A null password becomes an empty string.
            m_password = boUnit.Password?.ToUnsecureString() ?? "";
        }

        public TalrorixAuthenticationInfo GetAuthenticationInfo(string username, string password, SMCDescriptor descriptor)
        {
            return new TalrorixAuthenticationInfo(
                descriptor.PhysicalAddress,
                descriptor.RequestBase,
                descriptor.CertificateID,
                username,
                password,
                serialNumber: descriptor.SerialNumber, discoveryPort: descriptor.DiscoveryPort);
        }

        public TalrorixAuthenticationInfo GetAuthenticationInfo(string specificExtensionXml)
        {
            // All descriptor fields come from the given XML.
            var descriptor = new SMCDescriptor { XmlData = specificExtensionXml };
            return GetAuthenticationInfo(m_username, m_password, descriptor);
        }
    }
}
