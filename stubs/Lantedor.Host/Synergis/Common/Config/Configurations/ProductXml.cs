// Stand-in for the host platform's description of an installed product (version, folder, applications, updates).
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config.Configurations
{
    public class ProductXml
    {
        public string Version { get; set; }

        public string InstallLocation { get; set; }

        /// <summary>The streaming version of the product's applications.</summary>
        public int StreamingVersion { get; set; }

        /// <summary>The applications the product installs.</summary>
        public List<ApplicationType> Applications { get; } = new List<ApplicationType>();

        public List<ProductUpdate> InstalledUpdates { get; } = new List<ProductUpdate>();
    }
}
