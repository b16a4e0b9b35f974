// Stand-in for the host's automation settings of the system configuration: XML with a DefaultRoleId element.
using System;
using System.Xml.Linq;

namespace Lantedor.Synergis.Common.XmlBusinessObjects
{
    public class XmlAutomation
    {
        public Guid? DefaultRoleId { get; set; }

        /// <summary>Reads &lt;XmlAutomation&gt;&lt;DefaultRoleId&gt;guid&lt;/DefaultRoleId&gt;&lt;/XmlAutomation&gt;; null for empty text.</summary>
        public static XmlAutomation Deserialize(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return null;
            }

            var role = XElement.Parse(xml).Element("DefaultRoleId")?.Value;
            return new XmlAutomation { DefaultRoleId = Guid.TryParse(role, out var guid) ? guid : (Guid?)null };
        }
    }
}
