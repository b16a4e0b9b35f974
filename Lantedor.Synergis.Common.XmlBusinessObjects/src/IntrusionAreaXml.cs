using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection
{
    /// <summary>
    /// Defines an area of an IntrusionPanel.
    /// </summary>
    [Serializable, XmlRoot("IntrArea")]
    public sealed class IntrusionAreaXml : XmlBusinessObjectBase
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of <see cref="IntrusionAreaXml"/> with specified default parameters.
        /// </summary>
        public IntrusionAreaXml()
            : base(typeof(IntrusionAreaXml))
        {
            // A new area starts with every capability enabled; deserialized XML that carries a
            // Caps element replaces this.
            Capabilities = IntrusionAreaCapabilities.All;
            // Starts empty so that AddInput can call Contains without a null check.
            Inputs = new List<Guid>();
        }
        #endregion

        #region Default instance
        #region Default
        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static IntrusionAreaXml Default => new IntrusionAreaXml();
        #endregion
        #endregion

        #region Properties
        #region Automatically created
        /// <summary>
        /// Indicates if the area was automatically created.
        /// </summary>
        [XmlElement("AutoCreate")]
        public bool AutomaticallyCreated { get; set; }
        #endregion

        #region Capabilities
        /// <summary>
        /// Gets or sets the area capabilities
        /// </summary>
        [XmlIgnore]
        public IntrusionAreaCapabilities Capabilities
        {
            get
            {
                // Caps holds the raw int behind the flags; only Caps is written to XML, under
                // "Caps".
                return (IntrusionAreaCapabilities)Caps;
            }
            set
            {
                Caps = (int)value;
            }
        }

        /// <summary>
        /// Gets or sets the area capabilities
        /// </summary>
        [XmlElement("Caps")]
        public int Caps { get; set; }

        #endregion

        #region ControlByGuid
        /// <summary>
        /// Gets or sets the Synergis area the user can control
        /// </summary>
        [XmlElement("SynergisArea")]
        public Guid SynergisArea { get; set; }
        #endregion

        #region SpecificXml
        /// <summary>
        /// Gets or sets the extension Xml specific to this area
        /// </summary>
        [XmlElement("SpecificXml")]
        public string ExtensionXml { get; set; }
        #endregion

        #region Inputs
        /// <summary>
        /// Gets or sets the inputs contained in the area.
        /// </summary>
        [XmlArray("Inputs")]
        [XmlArrayItem("In", typeof(Guid))]
        public List<Guid> Inputs { get; set; }
        #endregion

        #region PostponeArm
        /// <summary>
        /// Gets or sets whether or not to postpone arming the area
        /// </summary>
        [XmlElement("PostArm")]
        public bool IsPostponingArm { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the intrusion input guid that triggers the intrusion alarm at area level.
        /// </summary>
        [XmlElement("AlarmTriggeringInput")]
        public Guid AlarmTriggeringInput { get; set; }

        /// <summary>
        /// Gets or sets the relay guid that triggers the intrusion alarm at area level.
        /// </summary>
        [XmlElement("AlarmTriggeringOutput")]
        public Guid AlarmTriggeringOutput { get; set; }
        #endregion

        #region Method
        #region AddInput
        /// <summary>
        /// Adds a new input to the collection.
        /// </summary>
        /// <param name="id">The Guid of the input to add.</param>
        /// <returns>true in success, false otherwise.</returns>
        public bool AddInput(Guid id)
        {
            // Keeps Inputs free of duplicates when items are added through this method; a direct
            // Add on the list skips the check.
            bool success = false;
            if (!Inputs.Contains(id))
            {
                Inputs.Add(id);
                success = true;
            }
            // Returns false when the id is already present, and leaves the list unchanged.
            return success;
        }
        #endregion

        #region Deserialize
        /// <summary>
        /// Deserializes the info block.
        /// </summary>
        public static IntrusionAreaXml Deserialize(string xml)
            => Deserialize(xml, typeof(IntrusionAreaXml), false) as IntrusionAreaXml;
        #endregion
        #endregion
    }
}
