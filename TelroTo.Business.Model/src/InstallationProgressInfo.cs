using System.Collections.Generic;

namespace TelroTo.Business.Model
{
    /// <summary>The progress of the current installation batch, item by item.</summary>
    public class InstallationProgressInfo
    {
        public List<ItemInstallationProgress> ItemsToInstall { get; set; } = new List<ItemInstallationProgress>();
        public bool IsCompleted { get; set; }
        public bool IsAutoUpdate { get; set; }
        public bool InstallationNeedsReboot { get; set; }
    }
}
