// Stand-in for the host platform's marker of an object kept as plain XML (XmlSerializer).

namespace Lantedor.Serialization
{
    public interface ISimpleXmlSerializable
    {
    }
}
