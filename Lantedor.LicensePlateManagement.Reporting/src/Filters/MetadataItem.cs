/*
 * Holds a key/value pair plus an optional custom field Guid, all serialized as XML attributes.
 * Equality compares all three values rather than references, and the hash code combines the same
 * three, so equal items hash alike in sets and dictionaries.
 */
using Lantedor.Serialization;
using System;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    [XmlRoot]
    public class MetadataItem : ISimpleXmlSerializable, IEquatable<MetadataItem>
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public Guid CustomFieldGuid { get; set; }

        /// <summary>
        /// Leaves Key and Value null and CustomFieldGuid as Guid.Empty, and gives XmlSerializer the
        /// public parameterless constructor it needs.
        /// </summary>
        public MetadataItem() : this(null, null) { }

        /// <summary>
        /// Constructor
        /// </summary>
        public MetadataItem(string key, string value)
        {
            Key = key;
            Value = value;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public MetadataItem(string key, string value, Guid customFieldGuid) : this(key, value)
        {
            CustomFieldGuid = customFieldGuid;
        }

        /// <inheritdoc/>
        public bool Equals(MetadataItem other)
        {
            if (other == null)
            {
                return false;
            }
            // string.Equals is ordinal and case-sensitive, and two null strings count as equal, so
            // two default-constructed items are equal.
            if (string.Equals(Key, other.Key) && string.Equals(Value, other.Value))
            {
                return CustomFieldGuid.Equals(other.CustomFieldGuid);
            }
            return false;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj) => Equals(obj as MetadataItem);

        /// <inheritdoc/>
        public override int GetHashCode() => unchecked((((Key?.GetHashCode() ?? 0) * 397) ^ (Value?.GetHashCode() ?? 0)) * 397 ^ CustomFieldGuid.GetHashCode());
    }
}
