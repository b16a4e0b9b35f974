// Stand-in for the host platform's XML-serialised business object base.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects
{
    public abstract class XmlBusinessObjectBase
    {
        /// <summary>Reads an object of <paramref name="type"/> from its XML.</summary>
        public static object Deserialize(string xml, Type type)
        {
            using (var reader = new StringReader(xml))
                return new XmlSerializer(type).Deserialize(reader);
        }
    }
}
