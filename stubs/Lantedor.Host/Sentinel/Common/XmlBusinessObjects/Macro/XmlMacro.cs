// Stand-in for the host platform's XML definition of a macro (Lantedor.Sentinel.Common.XmlBusinessObjects.Macro.XmlMacro): read back with the XML serializer.
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Macro
{
    public class XmlMacro
    {
        /// <summary>The parameters the macro runs with and their default values.</summary>
        public MacroExecutionContextXml ExecutionContext { get; set; }

        /// <summary>The macro read from its XML text; null when the text is not a macro.</summary>
        public static XmlMacro Deserialize(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return null;
            try
            {
                using (var reader = new StringReader(xml))
                    return (XmlMacro)new XmlSerializer(typeof(XmlMacro)).Deserialize(reader);
            }
            catch (System.InvalidOperationException)
            {
                return null;
            }
        }
    }
}
