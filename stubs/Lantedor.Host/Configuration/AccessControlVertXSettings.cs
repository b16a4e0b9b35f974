// Stand-in for the host platform's VertX section of the access manager's configuration: the service domains and
// application of the VertX encryption service. No file gives their names: each defaults to its own name (the tree's own).
namespace Lantedor.Configuration
{
    public class AccessControlVertXSettings
    {
        [ConfigurationProperty(DefaultValue = nameof(EncryptionDomain))]
        public string EncryptionDomain { get; set; }

        [ConfigurationProperty(DefaultValue = nameof(SecureEncryptionDomain))]
        public string SecureEncryptionDomain { get; set; }

        [ConfigurationProperty(DefaultValue = nameof(EncryptionApplicationName))]
        public string EncryptionApplicationName { get; set; }
    }
}
