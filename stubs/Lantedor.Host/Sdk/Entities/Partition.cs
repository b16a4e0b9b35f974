// Stand-in for the SDK's Partition entity.
using System.Xml.Serialization;

namespace Lantedor.Sdk.Entities
{
    public class Partition : Entity
    {
        [XmlIgnore] public override EntityType EntityType => EntityType.Partition;
    }
}
