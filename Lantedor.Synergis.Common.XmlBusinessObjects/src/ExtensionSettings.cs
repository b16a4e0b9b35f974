using System;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection
{
    /// <summary>
    /// Defines the system-level settings of an Intrusion Extension
    /// </summary>
    [Serializable, XmlRoot]
    public class ExtensionSettings
    {
        #region Properties
        /// <summary>
        /// Gets or sets the extension unique identifier
        /// </summary>
        [XmlAttribute]
        public Guid ExtensionId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extension Xml settings
        /// </summary>
        [XmlElement]
        public string Setting
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extension Xml settings
        /// </summary>
        [XmlIgnore]
        public XElement XSetting
        {
            // Parses on every read, so each call returns a new element and changes made to it are
            // lost unless it is assigned back. Text that is not well-formed XML makes the read
            // throw.
            get => string.IsNullOrEmpty(Setting) 
                ? null 
                : XElement.Parse(Setting);

            // Assigning null clears Setting, which makes the getter return null again.
            set => Setting = value != null ? value.ToString() : null;
        }
        #endregion
    }
}
