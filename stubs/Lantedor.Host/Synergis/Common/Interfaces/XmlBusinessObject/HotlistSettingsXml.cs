// Stand-in for the host platform's hotlist part of the licence plate management settings (the reasons a user may give to reject such a hit).
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class HotlistSettingsXml
    {
        public List<string> HotlistRejectReasons { get; set; } = new List<string>();
    }
}
