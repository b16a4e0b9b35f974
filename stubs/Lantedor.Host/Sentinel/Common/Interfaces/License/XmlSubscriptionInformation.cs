// Stand-in for the host platform's subscription part of a licence's additional information (an XML text). The
// element names (Plan, ExpirationDate) are this stand-in's: the licence format is not in this tree.
using System;
using System.Xml;
using System.Xml.Linq;

namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public class XmlSubscriptionInformation
    {
        public LicensePlan Plan { get; set; }

        public DateTime ExpirationDate { get; set; }

        /// <summary>The subscription that the XML describes; null when the text holds none.</summary>
        public static XmlSubscriptionInformation Deserialize(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;
            try
            {
                var root = XElement.Parse(xml);
                var expiration = (string)root.Element("ExpirationDate");
                if (expiration == null)
                    return null;
                var information = new XmlSubscriptionInformation
                {
                    ExpirationDate = XmlConvert.ToDateTime(expiration, XmlDateTimeSerializationMode.Local),
                };
                if (Enum.TryParse((string)root.Element("Plan"), out LicensePlan plan))
                    information.Plan = plan;
                return information;
            }
            catch (XmlException)
            {
                return null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>Whether the subscription has not expired yet.</summary>
        public bool IsSubscriptionValid() => ExpirationDate > DateTime.Now;

        public LicensePlan GetPlan() => Plan;

        public DateTime GetExpirationDate() => ExpirationDate;
    }
}
