// Stand-in for the host platform's output behaviour entity: its behaviour as XmlOutputBehavior's XML.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOOutputBehavior : IBOEntity
    {
        string XmlData { get; }
    }
}
