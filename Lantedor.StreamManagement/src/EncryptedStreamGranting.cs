using Lantedor.VideoSurveillance.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.StreamManagement
{
    /// <summary>
    /// Represents an encrypted stream granting.
    /// Contains the necessary authorization and content definition parameters..
    /// </summary>
    [Serializable]
    [XmlRoot("ESG")]
    public class EncryptedStreamGranting
    {
        /// <summary>
        /// The serialization version of the object.
        /// </summary>
        [XmlIgnore]
        public Version SerializationVersion { get; set; }

        /// <summary>
        /// The XML surrogate for SerializationVersion. The getter throws if the version is null,
        /// and the setter throws on text that Version.Parse rejects.
        /// </summary>
        [XmlElement("V")]
        public string SerializationVersionXml
        {
            get => SerializationVersion.ToString();
            set => SerializationVersion = Version.Parse(value);
        }

        /// <summary>
        /// The <see cref="UniqueSource"/> represents the way to identify a resource.
        /// It can represent the actual resource or the proxy resource to use.
        /// </summary>
        [XmlElement("US")]
        public UniqueSource UniqueSource { get; set; }

        /// <summary>
        /// The timezone to use for this streaming session.
        /// </summary>
        [XmlElement("TZI")]
        public string TimeZoneIndex { get; set; }

        /// <summary>
        /// The sequences of encryption keys to use during media playback.
        /// </summary>
        [XmlIgnore]
        public List<EncryptionKeySequence> EncryptionKeySequences { get; set; }

        /// <summary>
        /// Serialization helper
        /// </summary>
        [XmlArray("ES")]
        [XmlArrayItem("S")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EncryptionKeySequence[] EncryptionKeySequencesArray
        {
            // The getter throws if the list is null. The setter replaces the list with a new one,
            // so an earlier reference to the list is no longer updated.
            get => EncryptionKeySequences.ToArray();
            set => EncryptionKeySequences = value.ToList();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EncryptedStreamGranting()
        {
            UniqueSource = null;
            EncryptionKeySequences = new List<EncryptionKeySequence>();
            // The empty time zone keeps Equals and GetHashCode from throwing, since both call
            // members on TimeZoneIndex.
            TimeZoneIndex = "";
            SerializationVersion = new Version(1, 0);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uniqueSource">The entity's unique source.</param>
        /// <param name="timeZoneIndex">The timezone to use for the playback.</param>
        /// <param name="version"> The object's serialization version.</param>
        /// <param name="encryptionKeySequences">The sequences of encryption keys to use for the requested playback period.</param>
        public EncryptedStreamGranting(UniqueSource uniqueSource, string timeZoneIndex, Version version, List<EncryptionKeySequence> encryptionKeySequences)
        {
            UniqueSource = uniqueSource;
            EncryptionKeySequences = encryptionKeySequences;
            TimeZoneIndex = timeZoneIndex;
            SerializationVersion = version;
        }

        /// <summary>
        /// Creates a deep copy of the <see cref="EncryptedStreamGranting"/>
        /// </summary>
        /// <param name="encryptedStreamGranting"> The <see cref="EncryptedStreamGranting"/> to copy.</param>
        public EncryptedStreamGranting(EncryptedStreamGranting encryptedStreamGranting)
        {
            // UniqueSource is shared by reference, not cloned; only the key sequence list and its
            // items are new.
            UniqueSource = encryptedStreamGranting.UniqueSource;
            TimeZoneIndex = encryptedStreamGranting.TimeZoneIndex;
            SerializationVersion = encryptedStreamGranting.SerializationVersion;
            EncryptionKeySequences = new List<EncryptionKeySequence>();

            foreach (var encryptionKeySequence in encryptedStreamGranting.EncryptionKeySequences)
            {
                EncryptionKeySequences.Add(new EncryptionKeySequence(encryptionKeySequence));
            }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>True if provided object is equal to this instance.</returns>
        public bool Equals(EncryptedStreamGranting other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The key sequences are compared in order, so the same sequences in a different order
            // are not equal. TimeZoneIndex must be non-null or this throws.
            bool isEquals = object.Equals(other.UniqueSource, UniqueSource) && other.TimeZoneIndex.Equals(TimeZoneIndex) && SerializationVersion == other.SerializationVersion
                && EncryptionKeySequences.Count == other.EncryptionKeySequences.Count;
            if (isEquals)
            {
                for (int i = 0; i < EncryptionKeySequences.Count; i++)
                {
                    if (!EncryptionKeySequences[i].Equals(other.EncryptionKeySequences[i]))
                    {
                        isEquals = false;
                        break;
                    }
                }
            }

            return isEquals;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // An exact type match is required, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != typeof(EncryptedStreamGranting))
                return false;

            return Equals((EncryptedStreamGranting)obj);
        }

        public override int GetHashCode()
        {
            // The list contributes only its count, so equal grantings built separately hash
            // the same.
            return (UniqueSource?.GetHashCode() ?? 0) ^
                TimeZoneIndex.GetHashCode() ^
                SerializationVersion.GetHashCode() ^
                EncryptionKeySequences.Count.GetHashCode();
        }
    }
}
