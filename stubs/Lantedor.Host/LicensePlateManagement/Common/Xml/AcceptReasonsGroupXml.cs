// Stand-in for the host platform's group of hit accept reasons (one attribute key and its values), as stored in the licence plate management settings.
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.Common.Xml
{
    public class AcceptReasonsGroupXml
    {
        public string GroupName { get; set; }

        public string AttributeKey { get; set; }

        public int Index { get; set; }

        public List<AcceptReasonXml> AcceptReasons { get; set; } = new List<AcceptReasonXml>();
    }
}
