// Stand-in for the access manager role's VertX settings (configuration section of "AccessManager"): the service
// domains that host the VertX encryption services of the legacy and secure drivers.
using Lantedor.Configuration;

namespace Lantedor.Sentinel.Common.Config.Settings
{
    [ConfigurationClass(DefaultName = "AccessControlVertX")]
    public class AccessControlVertXSettings
    {
        [ConfigurationProperty(Name = "EncryptionDomain", DefaultValue = "VertXEncryption")]
        public string EncryptionDomain { get; set; }

        [ConfigurationProperty(Name = "SecureEncryptionDomain", DefaultValue = "SecureVertXEncryption")]
        public string SecureEncryptionDomain { get; set; }

        [ConfigurationProperty(Name = "EncryptionApplicationName", DefaultValue = "VertXEncryption")]
        public string EncryptionApplicationName { get; set; }
    }
}
