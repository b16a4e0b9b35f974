// Stand-in for the SDK's Partition entity: the entities it holds.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Entities
{
    public class Partition : Entity
    {
        [XmlIgnore] public override EntityType EntityType => EntityType.Partition;

        [XmlElement("member")]
        public List<Guid> Members { get; set; } = new List<Guid>();

        public void AddMember(IPartitionSupport member)
        {
            var entity = (Entity)member;
            if (!Members.Contains(entity.Guid))
                Members.Add(entity.Guid);
            Owner?.Save();
        }
    }
}
