// Stand-in for the host platform's report part of the licence plate management settings.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class LprReportSettingsXml
    {
        public List<Metadata> MetadataValues { get; set; } = new List<Metadata>();

        public bool RequireReason { get; set; }

        /// <summary>Whether a reads report warns about the selected units that were offline in its time range.</summary>
        public bool DisplayOfflineUnits { get; set; }
    }
}
