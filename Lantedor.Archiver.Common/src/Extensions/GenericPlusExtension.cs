using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// This extension is used to configure a GenericPlus unit
    /// </summary>
    [DataContract]
    public class GenericPlusExtension : ExtensionBase
    {
        /// <summary>
        /// Global extension id for the GenericPlus driver
        /// Value : {79462BC6-CE72-4d3d-99C0-B9619740199F}
        /// </summary>
        static readonly Guid ExtensionGuid = new Guid("{79462BC6-CE72-4d3d-99C0-B9619740199F}");
        /// <summary>
        /// Public extension id that is used in the code.
        /// </summary>
        public static Guid ExtensionId
        {
            get { return ExtensionGuid; }
        }
        ///<inheritdoc/>
        public override OmnicastExtensionType ExtensionType
        {
            get { return OmnicastExtensionType.GenericPlus; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericPlusExtension"/> class.
        /// The parameterless constructor is needed to ensure correct deserialization. Even if it is empty, it is needed.
        /// </summary>
        public GenericPlusExtension()
        {
            OmnicastGuid = ExtensionGuid;
        }

        ///<inheritdoc/>
        public override string ToOmnicastXml(uint indentLevel, uint indentSpaces)
        {
            StringBuilder sb = new StringBuilder();
            OmniPersistenceXmlWriter writer = new OmniPersistenceXmlWriter(sb, indentLevel, indentSpaces);
            XmlGenericPlusExtensionConfiguration Configuration = XmlGenericPlusExtensionConfiguration.Deserialize(SpecificSettings);
            // The write order MUST be respected
            writer.AddValue("UseHttps", Configuration.UseHttps ? "1" : "0", (uint)0);
            writer.AddValue("DiscoveryUnicastTimeout", Configuration.UnicastPeriod.ToString(), (uint)0);
            writer.AddValue("DiscoveryUnicastTimeoutUnit", Configuration.UnicastPeriodUnit.ToString(), (uint)0);
            // Only the credential entries pass 1 as the last argument.
            writer.AddValue("Password", Configuration.DefaultPassword, (uint)1);
            writer.AddValue("Username", Configuration.DefaultUsername, (uint)1);
            // DefaultHttpsPort is written even when UseHttps is false. Its default is 443.
            writer.AddValue("DefaultHttpsPort", Configuration.DefaultHttpsPort.ToString(), (uint)0);
            // No discovery port is configurable for this driver, so 0 is always written.
            writer.AddValue("DiscoveryPort", "0", (uint)0);
            // The single TransactionTimeout value, 15 by default, fills all three timeout slots.
            writer.AddValue("Timeout1", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout2", Configuration.TransactionTimeout.ToString(), (uint)0);
            writer.AddValue("Timeout3", Configuration.TransactionTimeout.ToString(), (uint)0);
            sb.Append(base.ToOmnicastXml(indentLevel, indentSpaces));
            return sb.ToString();
        }

    }

    /// <summary>
    /// XML settings for the GenericPlus driver. XmlSerializer runs the parameterless constructor
    /// first, so missing elements keep their defaults, and credentials stay null unless stored.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("XmlGenericPlusExtensionConfiguration")]
    public sealed class XmlGenericPlusExtensionConfiguration : XmlVideoUnitExtensionConfiguration
    {
        [XmlElement("TransactionTimeout")]
        public int TransactionTimeout { get; set; }
        [XmlElement("DefaultPassword")]
        public string DefaultPassword { get; set; }
        [XmlElement("DefaultUsername")]
        public string DefaultUsername { get; set; }
        [XmlElement("UnicastPeriod")]
        public int UnicastPeriod { get; set; }
        [XmlElement("UnicastPeriodUnit")]
        public UnicastPeriodUnits UnicastPeriodUnit { get; set; }
        [XmlElement("UseHttps")]
        public bool UseHttps { get; set; }
        [XmlElement("DefaultHttpsPort")]
        public int DefaultHttpsPort { get; set; }

        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; } //Newer version can add elements here, ignored and passed down to old OC
        
        public XmlGenericPlusExtensionConfiguration()
        {
            TransactionTimeout = 15;
            UnicastPeriod = 1;
            UnicastPeriodUnit = UnicastPeriodUnits.Second;
            DefaultHttpsPort = 443;
        }
        
        public string Serialize()
        {
            return SerializationHelper.SerializeToCompactXml(this, typeof(XmlGenericPlusExtensionConfiguration), true);
        }

        public static XmlGenericPlusExtensionConfiguration Deserialize(string sXml)
        {
            // Null or empty input, and any exception from the serializer, fall back to a default
            // instance.
            if (!string.IsNullOrEmpty(sXml))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XmlGenericPlusExtensionConfiguration));
                try
                {
                    using (StringReader stringReader = new StringReader(sXml))
                    {
                        return xmlSerializer.Deserialize(stringReader) as XmlGenericPlusExtensionConfiguration;
                    }
                }
                catch(Exception)
                {
                }
            }
            return new XmlGenericPlusExtensionConfiguration();
        }

    }

    /// <summary>
    /// XmlGenericPlusExtensionCaps_Params
    /// </summary>
    [Serializable]
    public class XmlGenericPlusExtensionCaps_Params
    {
        /// <summary>
        /// Gets or sets the Param.
        /// </summary>
        /// <value> The Param. </value>
        [XmlAttribute("Param")]
        public string Param { get; set; }
        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        /// <value> The Value. </value>
        [XmlAttribute("Value")]
        public string Value { get; set; }

        /// <summary>
        /// Tries to get the value as a bool; false when it cannot be parsed.
        /// </summary>
        public bool GetBoolean()
        {
            bool returnValue;
            // bool.TryParse ignores case and surrounding whitespace, so "true" and " False "
            // parse. Values such as "1", "yes", null or empty leave the result false.
            bool.TryParse(Value, out returnValue);
            return returnValue;
        }

        /// <summary>
        /// Sets the bool.
        /// </summary>
        /// <param name="value">bool value</param>
        public void SetBoolean(bool value)
        {
            // Writes "True" or "False", which GetBoolean reads back unchanged.
            Value = value.ToString();
        }
    }


    /// <summary>
    /// XmlGenericPlusExtensionCaps
    /// </summary>
    [Serializable]
    [XmlRootAttribute("OnDiscoveryGetCaps")]
    public sealed class XmlGenericPlusExtensionCaps
    {
        private List<XmlGenericPlusExtensionCaps_Params> parameters;

        #region Properties

        /// <summary>
        /// Gets the capability parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        [XmlElement("Params")]
        public List<XmlGenericPlusExtensionCaps_Params> Params
        {
            // The list is created on first access, so it is never null. XmlSerializer fills a
            // get-only list by adding to the instance returned here.
            get { return parameters ?? (parameters = new List<XmlGenericPlusExtensionCaps_Params>()); }
        }

        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; } //Newer version can add elements here, ignored and passed down to old OC
        #endregion

        /// <summary>
        /// Deserializes the specified s XML.
        /// </summary>
        /// <param name="sXml">The s XML.</param>
        /// <returns></returns>
        public static XmlGenericPlusExtensionCaps Deserialize(string sXml)
        {
            // Unlike the configuration classes, empty or unreadable input returns null rather than
            // defaults, so callers must check the result.
            if (!string.IsNullOrEmpty(sXml))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XmlGenericPlusExtensionCaps));
                try
                {
                    using (StringReader stringReader = new StringReader(sXml))
                    {
                        return xmlSerializer.Deserialize(stringReader) as XmlGenericPlusExtensionCaps;
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }
    }
}
