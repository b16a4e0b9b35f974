// Stand-in for the host platform's accept reason of a hit (one value of its group's attribute), as stored in the licence plate management settings.
namespace Lantedor.LicensePlateManagement.Common.Xml
{
    public class AcceptReasonXml
    {
        public string Label { get; set; }

        public string AttributeValue { get; set; }

        public int Index { get; set; }
    }
}
