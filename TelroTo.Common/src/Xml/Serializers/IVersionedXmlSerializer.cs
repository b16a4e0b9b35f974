/*
 * Reads and writes an object of a given type as an XML file by name.
 */
namespace TelroTo.Common.Xml.Serializers
{
    public interface IVersionedXmlSerializer
    {
        TSerialization Deserialize<TSerialization>(string fileName);
        void Serialize<TSerialization>(TSerialization objectToSerialize, string filename);
    }
}
