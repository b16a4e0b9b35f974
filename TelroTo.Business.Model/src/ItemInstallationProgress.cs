using System;
using TelroTo.Business.Model.Items;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Where the installation of one gpack item stands, with its validation results, as of the
    /// last progress change.
    /// </summary>
    public class ItemInstallationProgress
    {
        public GpackItem GpackItem { get; set; }

        public InstallationProgress Progress { get; set; }

        public InstallationValidations ValidationResults { get; set; }

        public DateTime LastProgressDateTimeUtc { get; set; }
    }
}
