// Stand-in for the host's application installed on an LPR unit (its kind and version), as its unit entity reports it.
using Lantedor.LicensePlateManagement.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class LprInstalledApplication
    {
        public LprInstalledApplication(LprApplicationType type, string version)
        {
            Type = type;
            Version = version;
        }

        public LprApplicationType Type { get; }

        public string Version { get; }
    }
}
