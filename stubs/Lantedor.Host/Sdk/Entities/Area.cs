// Stand-in for the SDK's Area entity: its child entities (areas and analog monitors).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Entities
{
    public class Area : Entity
    {
        [XmlIgnore] public override EntityType EntityType => EntityType.Area;

        [XmlElement("child")]
        public List<Guid> Children { get; set; } = new List<Guid>();

        [XmlIgnore] public List<Guid> HierarchicalChildren => Children.ToList();

        [XmlIgnore] public List<Guid> AnalogMonitors => Children.Where(c => Owner?.Find(c) is AnalogMonitor).ToList();

        public void AddAnalogMonitor(Guid monitor)
        {
            if (!Children.Contains(monitor))
                Children.Add(monitor);
            Owner?.Save();
        }
    }
}
