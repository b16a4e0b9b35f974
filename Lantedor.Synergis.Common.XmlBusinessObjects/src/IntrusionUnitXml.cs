using System;
using System.Xml.Serialization;
using Lantedor.Platform.Audit;
using Lantedor.Security.PasswordStrengthEstimation;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection
{
    /// <summary>
    /// Defines an intrusion unit
    /// </summary>
    [Serializable, XmlRoot("IntrusionUnitXml")]
    public sealed class IntrusionUnitXml : SimpleXmlSerializable, IAuditable
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="IntrusionUnitXml"/>
        /// </summary>
        public IntrusionUnitXml()
        {
            // A new unit starts activated; the XML must carry IsActivated=false to turn it off.
            IsActivated = true;
        }
        #endregion

        #region Instance
        #region Default
        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static IntrusionUnitXml Default => new IntrusionUnitXml();
        #endregion
        #endregion

        #region Properties
        #region Capabilities
        /// <summary>
        /// Gets or sets the intrusion unit capabilities
        /// </summary>
        [XmlIgnore]
        public IntrusionUnitCapabilities Capabilities
        {
            get
            {
                // Caps is the raw int written under the "Capabilities" element, while this flags
                // view is ignored by XML. The names are swapped relative to IntrusionAreaXml.
                return (IntrusionUnitCapabilities)Caps;
            }
            set
            {
                // A flag value above int.MaxValue would not round-trip through this cast.
                Caps = (int)value;
            }
        }
        #endregion

        #region Caps
        /// <summary>
        /// Gets or sets the intrusion unit capabilities
        /// </summary>
        [XmlElement("Capabilities")]
        public int Caps { get; set; }
        #endregion

        #region ClearLogsAfterDownload
        /// <summary>
        /// Gets or sets whether to clear logs after getting them from the board
        /// </summary>
        [XmlElement("ClearLogsAfterDownload")]
        public bool ClearLogsAfterDownload { get; set; }
        #endregion

        #region CommandPort
        /// <summary>
        /// Gets or sets the IP port if using an IP connection
        /// </summary>
        [XmlElement("CommandPort")]
        public ushort CommandPort { get; set; }
        #endregion

        #region ExtensionId
        /// <summary>
        /// Gets or sets the reference to extension that handles this entity
        /// </summary>
        [XmlElement("ExtensionId")]
        public Guid ExtensionId { get; set; }
        #endregion

        #region ExtensionXml
        /// <summary>
        /// Gets or sets the Xml representation of the extension-specific implementation
        /// </summary>
        [XmlElement("SpecificXml")]
        public string ExtensionXml { get; set; }
        #endregion

        #region Id
        /// <summary>
        /// Gets or sets the id used for the communication
        /// </summary>
        [XmlElement("Id")]
        public string Id { get; set; }
        #endregion

        #region IsActivated
        /// <summary>
        /// Gets or sets the activation status of the Intrusion Unit
        /// </summary>
        [XmlElement("IsActivated")]
        [BooleanAudit("3B7D745B-BA82-44E4-BB96-E0815F1A62B0", 13392, 10756, 7111)]
        public bool IsActivated { get; set; }
        #endregion

        #region SerialPort
        /// <summary>
        /// Gets or sets the Com port name if using a serial connection
        /// </summary>
        [XmlElement("SerialPort")]
        public string SerialPort { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the measured strength of the intrusion unit password.
        /// </summary>
        [XmlElement("pwStr")]
        public PasswordStrength PasswordStrength { get; set; } = PasswordStrength.Strong;
        #endregion

        #region Methods
        #region Deserialize
        /// <summary>
        /// Deserializes the info block.
        /// </summary>
        public static IntrusionUnitXml Deserialize(string sXml)
            => sXml.SafeDeserialize<IntrusionUnitXml>();
        #endregion

        #region Serialize
        /// <summary>
        /// Serializes this instance to a xml string.
        /// </summary>
        /// <returns>A serialized string.</returns>
        public string Serialize() => this.SerializeToCompactXml(false, false, false);
        #endregion
        #endregion
    }
}
