// Stand-in for the SDK's Area entity.
using System.Xml.Serialization;

namespace Lantedor.Sdk.Entities
{
    public class Area : Entity
    {
        [XmlIgnore] public override EntityType EntityType => EntityType.Area;
    }
}
