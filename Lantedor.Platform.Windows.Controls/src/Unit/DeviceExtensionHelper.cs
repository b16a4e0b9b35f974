using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Reads what a unit's extension-specific XML says about its kind of device.
    /// </summary>
    public static class DeviceExtensionHelper
    {
        /// <summary>
        /// The descriptor of a unit of that extension type read from its XML: the sub type is the value of the first
        /// element or attribute named ExtensionSubType (0 when the XML has none). Null when the XML is empty or not XML.
        /// </summary>
        public static DeviceExtensionDescriptor GetDescriptor(byte extensionType, string specificExtensionXml)
        {
            if (string.IsNullOrEmpty(specificExtensionXml))
            {
                return null;
            }

            XElement root;
            try
            {
                root = XElement.Parse(specificExtensionXml);
            }
            catch (XmlException)
            {
                return null;
            }

            string subType = root.DescendantsAndSelf().Attributes("ExtensionSubType").Select(a => a.Value)
                .Concat(root.DescendantsAndSelf("ExtensionSubType").Select(e => e.Value)).FirstOrDefault();
            byte.TryParse(subType, out byte value);
            return new DeviceExtensionDescriptor(extensionType, specificExtensionXml, new DeviceExtensionCore(value));
        }
    }
}
