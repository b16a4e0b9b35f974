// Stand-in for the host platform's Lantedor.Serialization.ISimpleXmlSerializable (marks a plain object kept as XML).

namespace Lantedor.Serialization
{
    public interface ISimpleXmlSerializable
    {
    }
}
