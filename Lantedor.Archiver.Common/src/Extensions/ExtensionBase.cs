using System;
using System.Runtime.Serialization;
using System.Text;
using Lantedor.VideoSurveillance.BusinessObjects;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Base class for all Omnicast extensions
    /// </summary>
    [DataContract]
    public abstract class ExtensionBase : IExtension, IEquatable<IExtension>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of ExtensionBase.
        /// </summary>
        public ExtensionBase()
        {
            // Every instance starts with a random OmnicastGuid. Subclasses with a fixed id, such
            // as Axis, overwrite it in their own constructor, which runs after this one.
            OmnicastGuid = Guid.NewGuid();
            // The default is read from the connection configuration section at construction time.
            RefuseUnsecureAuthentication = VideoUnitConnectionConfigurationSection.Default.RefuseBasicAuthenticationDefault;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>Indicates whether the current extension is equal to another extension.</summary>
        /// <returns>True if both extensions have the same settings, type and guid.</returns>
        public bool Equals(IExtension other)
        {
            var equal = true;
            // A null and an empty string count as equal. Two non-empty strings must match exactly
            // (ordinal), so the same settings serialized with different whitespace or element
            // order compare unequal.
            if (!string.IsNullOrEmpty(SpecificSettings) && !string.IsNullOrEmpty(other.SpecificSettings))
            {
                equal &= SpecificSettings.Equals(other.SpecificSettings);
            }
            else
            {
                equal &= string.IsNullOrEmpty(SpecificSettings) && string.IsNullOrEmpty(other.SpecificSettings);
            }

            if (!string.IsNullOrEmpty(AdvancedSettings) && !string.IsNullOrEmpty(other.AdvancedSettings))
            {
                equal &= AdvancedSettings.Equals(other.AdvancedSettings);
            }
            else
            {
                equal &= string.IsNullOrEmpty(AdvancedSettings) && string.IsNullOrEmpty(other.AdvancedSettings);
            }

            // IsPrimaryArchiver takes no part in equality.
            equal &= RefuseUnsecureAuthentication == other.RefuseUnsecureAuthentication;

            // OmnicastGuid takes part, so two extensions with identical settings but different
            // guids are not equal.
            equal &= ExtensionType == other.ExtensionType &&
                     OmnicastGuid == other.OmnicastGuid;

            return equal;
        }

        public virtual string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            var builder = new StringBuilder();
            var writer = new OmniPersistenceXmlWriter(builder, indentLevel, indentSpaces);

            // Derived classes append this output last, so advanced settings follow their specific
            // values.
            var advancedSettings = XmlAdvancedSettings.Deserialize(AdvancedSettings);

            foreach (var configSetting in advancedSettings)
            {
                var dataType = configSetting.IsNumeric ? (int)OmniXmlValueType.Numeric : (int)OmniXmlValueType.String;
                // Each setting keeps its stored order and gets its type from IsNumeric.
                writer.AddValue(configSetting.Name, configSetting.Value, dataType);
            }
            // Always written, after all advanced settings.
            writer.AddValue("RefuseUnsecureAuthentication", RefuseUnsecureAuthentication ? "1" : "0");

            return builder.ToString();
        }

        #endregion Public Methods

        #region Properties

        /// <summary>
        /// Gets type of extension
        /// </summary>
        public abstract OmnicastExtensionType ExtensionType { get; }

        /// <summary>
        /// Gets advanced settings as serialized string
        /// </summary>
        [DataMember]
        public string AdvancedSettings { get; set; }

        /// <summary>
        /// Gets true to enable multiple connection on same endpoint using different discovery port
        /// </summary>
        public virtual bool CanHaveMultipleInstance => false;

        /// <summary>
        /// Gets discovery port used for this endpoint
        /// </summary>
        public virtual int DiscoveryPort => 0;

        /// <summary>
        /// Gets or sets if we allow basic authentication on secure channel.
        /// </summary>
        [DataMember]
        public bool RefuseUnsecureAuthentication { get; set; }

        /// <summary>
        /// Gets omnicast guid for this extension
        /// </summary>
        [DataMember]
        public Guid OmnicastGuid { get; set; }

        /// <summary>
        /// Gets specific extension settings as serialized string
        /// </summary>
        [DataMember]
        public string SpecificSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the extension is a primary archiver.
        /// </summary>
        [DataMember]
        public bool IsPrimaryArchiver { get; set; }

        #endregion Properties
    }
}
