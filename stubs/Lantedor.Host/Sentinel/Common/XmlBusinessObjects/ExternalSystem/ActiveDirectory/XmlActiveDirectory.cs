// Stand-in for the host platform's Active Directory role settings (the role's specific XML), read with the framework's
// XmlSerializer; here only the links of AD attributes to custom fields.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.ExternalSystem.ActiveDirectory
{
    public class XmlActiveDirectory
    {
        public List<XmlActiveDirectoryCustomFieldLink> UserCustomFieldLinks { get; set; } = new List<XmlActiveDirectoryCustomFieldLink>();

        public static XmlActiveDirectory Deserialize(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return new XmlActiveDirectory();
            }

            using (var reader = new StringReader(xml))
            {
                return (XmlActiveDirectory)new XmlSerializer(typeof(XmlActiveDirectory)).Deserialize(reader);
            }
        }
    }
}
