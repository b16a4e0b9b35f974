// Stand-in for the SDK's Entity base class. Its values are the ones the directory (DirectoryData) holds.
using System;
using System.Xml.Serialization;
using Lantedor.Sdk.Entities.CustomFields;

namespace Lantedor.Sdk.Entities
{
    public abstract class Entity
    {
        [XmlAttribute("guid")] public Guid Guid { get; set; } = Guid.NewGuid();
        private string m_name = "";
        private string m_description = "";

        /// <summary>Renaming an entity is saved to its directory, as the SDK saves it to the Directory.</summary>
        [XmlAttribute("name")] public string Name { get => m_name; set { m_name = value; Owner?.Save(); } }
        public string Description { get => m_description; set { m_description = value; Owner?.Save(); } }
        [XmlIgnore] public abstract EntityType EntityType { get; }
        public string EntitySubType { get; set; } = "";
        public DateTime CreatedOn { get; set; } = DateTime.Now;
        public DateTime ModifiedOn { get; set; } = DateTime.Now;
        public bool IsOnline { get; set; } = true;
        public bool IsInMaintenance { get; set; }
        public bool IsDisposed { get; set; }
        public State RunningState { get; set; } = State.Running;
        public GeoCoordinate GeographicalLocation { get; set; }
        public CustomFieldValueCollection CustomFields { get; set; } = new CustomFieldValueCollection();

        /// <summary>The directory that holds this entity (set when it is loaded or given to one).</summary>
        [XmlIgnore] internal DirectoryData Owner { get; set; }

        public override string ToString() => Name;
    }
}
