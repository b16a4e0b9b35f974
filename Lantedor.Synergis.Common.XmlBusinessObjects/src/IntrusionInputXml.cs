using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using Lantedor.IntrusionDetection.Common.Enumerations;
using Lantedor.Platform.Audit;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection.Auditing.Formatters;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection
{
    /// <summary>
    /// Memory representation of Lantedor.Synergis.Config.BusinessObjects.IntrusionInput
    /// </summary>
    [XmlRoot]
    public class IntrusionInputXml : XmlBusinessObjectBase
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance with default parameters.
        /// </summary>
        public IntrusionInputXml()
            : base(typeof(IntrusionInputXml))
        {
            // Starts with an empty list so that a new instance serializes an empty Cameras array
            // and callers can add to it without a null check.
            Cameras = new List<Guid>();
        }
        #endregion

        #region Default instance
        #region Default
        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static IntrusionInputXml Default => new IntrusionInputXml();
        #endregion
        #endregion

        #region Properties
        #region Cameras
        /// <summary>
        /// Gets or sets the default cameras to record when an event is triggered for the input.
        /// </summary>
        [XmlArray("Cameras")]
        [XmlArrayItem("C", typeof(Guid))]
        [CustomAudit("A57E4659-C9FB-4ED3-BD54-20D7AA519DA9", 14251, typeof(AuditFormatterEntityGuidList))]
        public List<Guid> Cameras { get; set; }
        #endregion

        #region Capabilities
        /// <summary>
        /// Not serialized itself; the value is kept in SerializedCapabilities so the XML holds a
        /// plain number under "Caps".
        /// </summary>
        [XmlIgnore]
        public IntrusionInputCapabilities Capabilities
        {
            get
            {
                // A direct cast, so bits that match no named flag are kept as they are rather than
                // dropped.
                return (IntrusionInputCapabilities)SerializedCapabilities;
            }
            set
            {
                // Flags cast to uint; a flag value that does not fit in uint would not round-trip.
                SerializedCapabilities = (uint)value;
            }
        }
        #endregion

        #region SerializedCapabilities
        // Serialization has some peculiarities that require the addition of the following property. The property will only be serialized if it is a field, auto-implementing a property is not enough
        [XmlElement("Caps")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public uint SerializedCapabilities;
        #endregion


        #region CustomIconGuid
        /// <summary>
        /// Gets the custom Icon GUID
        /// </summary>
        [XmlIgnore]
        public Guid CustomIconGuid => InputTypeDefinition?.CustomIconGuid ?? Guid.Empty;
        #endregion

        /// <summary>
        /// Gets the intrusion input extension icon GUID
        /// </summary>
        [XmlIgnore]
        public Guid ExtensionIconGuid => InputTypeDefinition?.ExtensionImageGuid ?? Guid.Empty;

        #region InputTypeDefinition
        /// <summary>
        /// Gets or sets the input type definition.
        /// </summary>
        /// <value>The input type definition.</value>
        [XmlElement]
        [CustomAudit("28B2E21A-4F78-41D6-B10D-048FBDD5F0E0", 15060, typeof(AuditFormatterIntrusionInputType))]
        public IntrusionInputTypeDefinitionXml InputTypeDefinition
        {
            // Null is allowed: the derived properties below fall back to Unknown, Guid.Empty or an
            // empty string when no definition is set.
            get;
            set;
        }
        #endregion

        #region InputType
        /// <summary>
        /// Gets the intrusion input type
        /// </summary>
        [XmlIgnore]
        public IntrusionInputType InputType => InputTypeDefinition?.IntrusionInputType ?? IntrusionInputType.Unknown;
        #endregion

        #region InputTypeId
        /// <summary>
        /// Gets the input type GUID.
        /// </summary>
        /// <value>The input type GUID.</value>
        [XmlIgnore]
        public Guid InputTypeId => InputTypeDefinition?.Id ?? Guid.Empty;
        #endregion

        #region InputTypeName
        /// <summary>
        /// Gets the intrusion input type name
        /// </summary>
        [XmlIgnore]
        public string InputTypeName => InputTypeDefinition?.GetInputTypeNameTranslated() ?? string.Empty;
        #endregion

        #region SpecificXml
        /// <summary>
        /// Gets or sets the extension Xml specific to this device
        /// </summary>
        [XmlElement]
        public string SpecificXml {get;set;}
        #endregion
        #endregion

        #region Methods
        #region Deserialize
        /// <summary>
        /// Deserializes the info block.
        /// </summary>
        public static IntrusionInputXml Deserialize(string xml)
            => Deserialize(xml, typeof(IntrusionInputXml), false) as IntrusionInputXml;
        #endregion
        #endregion
    }
}
