// Stand-in for the host platform's accept reason part of the licence plate management settings.
using System.Collections.Generic;
using Lantedor.LicensePlateManagement.Common.Xml;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class AcceptReasonsSettingsXml
    {
        public List<AcceptReasonsGroupXml> AcceptReasonsGroups { get; set; } = new List<AcceptReasonsGroupXml>();
    }
}
