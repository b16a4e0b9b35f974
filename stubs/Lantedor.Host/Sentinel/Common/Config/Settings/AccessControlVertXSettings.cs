// Stand-in for the access manager role's VertX settings (configuration section of "AccessManager"): the service
// domains and application of the VertX encryption services of the legacy and secure drivers. No file gives their
// names: each defaults to its own name (the tree's own).
using Lantedor.Configuration;

namespace Lantedor.Sentinel.Common.Config.Settings
{
    [ConfigurationClass(DefaultName = "AccessControlVertX")]
    public class AccessControlVertXSettings
    {
        [ConfigurationProperty(Name = "EncryptionDomain", DefaultValue = nameof(EncryptionDomain))]
        public string EncryptionDomain { get; set; }

        [ConfigurationProperty(Name = "SecureEncryptionDomain", DefaultValue = nameof(SecureEncryptionDomain))]
        public string SecureEncryptionDomain { get; set; }

        [ConfigurationProperty(Name = "EncryptionApplicationName", DefaultValue = nameof(EncryptionApplicationName))]
        public string EncryptionApplicationName { get; set; }
    }
}
