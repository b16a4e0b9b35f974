using System;

using System.Xml.Serialization;

using C = Lantedor.Serialization;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Xml
{
    /// <summary>
    /// Archiver side enrollment rules, as set by the user.
    /// </summary>
    [XmlRoot("EnrollmentRule")]
    [Serializable]
    public class EnrollmentRule : IEquatable<EnrollmentRule>
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build this type.
        /// </summary>
        public EnrollmentRule()
        {
        }

        // Protects agains someone taking a refernce and editing what we thought we were passing them (uses a copy constructor)
        public EnrollmentRule(EnrollmentRule other)
        {
            // Strategy is an enum and StrategyConfig is an immutable string, so these two
            // assignments detach the copy from the source. Compatibility is not copied, so the
            // copy has no extra elements.
            Strategy = other.Strategy;
            // StrategyConfig holds the serialized XML of the config class that matches Strategy:
            // EnrollmentStrategyAny, EnrollmentStrategySpecific or EnrollmentStrategyGroup.
            StrategyConfig = other.StrategyConfig;
        }

        [XmlElement("Strategy")]
        public EnrollmentStrategy Strategy { get; set; }

        /// <summary>
        /// Serializable form of config
        /// </summary>
        [XmlElement("StrategyConfig")]
        public string StrategyConfig { get; set; } = string.Empty;

        ///<summary>
        /// Backwards compatibility nodes/blobs that might appear after everything, then these -> false elements.
        ///</summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Deserialize and Serialize round-trip the rule as XML, and unknown child elements survive
        /// it through Compatibility.
        /// </summary>
        public static EnrollmentRule Deserialize(string xml)
        {
            return C.SerializationHelper.Deserialize<EnrollmentRule>(xml);
        }

        public string Serialize(bool indent = false)
        {
            return C.SerializationHelper.SerializeToCompactXml(this, typeof(EnrollmentRule), indent);
        }

        #region IEquatable<EnrollmentRule> Members

        /// <summary>
        /// Equality uses only Strategy and StrategyConfig, compared as ordinal strings.
        /// Compatibility is ignored, and a null argument gives false. GetHashCode is not
        /// overridden, so equal rules are not guaranteed the same hash.
        /// </summary>
        public bool Equals(EnrollmentRule other)
        {
            return other != null &&
                   Strategy.Equals(other.Strategy) &&
                   StrategyConfig == other.StrategyConfig;
        }
        #endregion
    }

    // Enrollment Strategies
    // Interface/rules that dictacte config for each strategy

    [Serializable]
    public enum EnrollmentStrategy
    {
        /// <summary>
        /// The XmlEnum names are stored text, so renaming a member is safe but changing one of
        /// these names is not.
        /// </summary>
        [XmlEnum("None")]
        None,
        [XmlEnum("Any")]
        Any,
        [XmlEnum("Specific")]
        Specific,
        [XmlEnum("GroupSpecific")]
        GroupSpecific
    }

    /// <summary>
    /// Config for any archiver
    /// </summary>
    [XmlRoot("EnrollStrategyAny")]
    [Serializable]
    public class EnrollmentStrategyAny
    {
        ///<summary>
        /// Backwards compatibility nodes/blobs that might appear after everything, then these -> false elements.
        ///</summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// This config has no fields of its own, so its XML carries only any compatibility
        /// elements.
        /// </summary>
        public static EnrollmentStrategyAny Deserialize(string xml)
        {
            return C.SerializationHelper.Deserialize<EnrollmentStrategyAny>(xml);
        }

        public string Serialize(bool indent = false)
        {
            return C.SerializationHelper.SerializeToCompactXml(this, typeof(EnrollmentStrategyAny), indent);
        }
    }

    /// <summary>
    /// Specific list of archiver guids to allow
    /// </summary>
    [XmlRoot("EnrollmentStrategyGroup")]
    [Serializable]
    public class EnrollmentStrategyGroup
    {
        /// <summary>
        /// With IsNullable = false, a null array writes no Ids elements, and reading XML that has
        /// no Ids elements leaves the array null.
        /// </summary>
        [XmlElement("Ids", IsNullable = false)]
        public Guid[] ArchiverIds { get; set; }

        [XmlElement("GroupName")]
        public string GroupName { get; set; } = string.Empty;

        ///<summary>
        /// Backwards compatibility nodes/blobs that might appear after everything, then these -> false elements.
        ///</summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Serialize and Deserialize round-trip the group config, along with any unknown elements.
        /// </summary>
        public static EnrollmentStrategyGroup Deserialize(string xml)
        {
            return C.SerializationHelper.Deserialize<EnrollmentStrategyGroup>(xml);
        }

        public string Serialize(bool indent = false)
        {
            return C.SerializationHelper.SerializeToCompactXml(this, typeof(EnrollmentStrategyGroup), indent);
        }
    }

    /// <summary>
    /// Specific archiver
    /// </summary>
    [XmlRoot("EnrollmentStrategySpecific")]
    [Serializable]
    public class EnrollmentStrategySpecific
    {
        /// <summary>
        /// Guid.Empty means no archiver has been chosen.
        /// </summary>
        [XmlElement("Id")]
        public Guid ArchiverId { get; set; } = Guid.Empty;

        ///<summary>
        /// Backwards compatibility nodes/blobs that might appear after everything, then these -> false elements.
        ///</summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Serialize and Deserialize round-trip the specific-archiver config, along with any
        /// unknown elements.
        /// </summary>
        public static EnrollmentStrategySpecific Deserialize(string xml)
        {
            return C.SerializationHelper.Deserialize<EnrollmentStrategySpecific>(xml);
        }

        public string Serialize(bool indent = false)
        {
            return C.SerializationHelper.SerializeToCompactXml(this, typeof(EnrollmentStrategySpecific), indent);
        }
    }
}
