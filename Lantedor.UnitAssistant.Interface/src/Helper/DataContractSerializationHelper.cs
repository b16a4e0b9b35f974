/*
 * Converts data contract objects to and from XML strings with DataContractSerializer. Failures are
 * caught and reported as a value rather than an exception: an empty string from Serialize, and
 * null from Deserialize.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Lantedor.UnitAssistant.Interface.Helper
{
    public static class DataContractSerializationHelper
    {
        /// <summary>
        /// Serializes the specified data contract object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataContractObj">The data contract object.</param>
        /// <param name="indent">if set to <c>true</c> [indent].</param>
        /// <returns></returns>
        public static string Serialize<T>(T dataContractObj, bool indent = false)
        {
            // Indented output uses two spaces and CRLF, and NewLineHandling.Replace turns line
            // breaks inside text into CRLF too.
            var xmlWriterSettings = indent
                ? new XmlWriterSettings
                {
                    Indent = true,
                    IndentChars = "  ",
                    NewLineChars = "\r\n",
                    NewLineHandling = NewLineHandling.Replace
                }
                : new XmlWriterSettings();
            var sb = new StringBuilder();
            using (var xmlWriter = XmlWriter.Create(sb, xmlWriterSettings))
            {

                // The runtime type is used, not T, so a derived object is written as its real
                // type. A null object throws here, outside the try.
                var serializer = new DataContractSerializer(dataContractObj.GetType());
                try
                {
                    serializer.WriteObject(xmlWriter, dataContractObj);
                }
                catch (Exception)
                {
                    // Leaving through this return still disposes the writer before the method
                    // exits.
                    return string.Empty;
                }
            }
            // The builder is read only after the writer is disposed, so buffered output has been
            // flushed into it.
            return sb.ToString();
        }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        public static T Deserialize<T>(string xml)
            where T : class
        {
            // A null string throws here, outside the try.
            using (var stringReader = new StringReader(xml))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    var serializer = new DataContractSerializer(typeof(T));
                    try
                    {
                        // The declared type T drives the read, unlike Serialize.
                        return (T)serializer.ReadObject(xmlReader);
                    }
                    catch (Exception)
                    {
                        // Any read failure yields null; this is why T must be a class.
                        return null;
                    }
                }
            }
        }
    }
}
