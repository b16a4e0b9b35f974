using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.StreamManagement
{
    /// <summary>
    /// Represents a sequence of encryption keys to use for a given period.
    /// </summary>
    [Serializable]
    [XmlRoot("EKS")]
    public class EncryptionKeySequence : IEquatable<EncryptionKeySequence>
    {
        /// <summary>
        /// Times are written with four fractional digits, so anything finer than 0.1 ms is lost on
        /// a round trip.
        /// </summary>
        [XmlIgnore]
        public const string DateTimeStringFormat = "yyyy-MM-ddTHH:mm:ss.ffff";

        /// <summary>
        /// Gets and sets the list of <see cref="EncryptionKeyFrame"/> for this sequence.
        /// </summary>
        [XmlIgnore]
        public List<SerializableEncryptionKeyFrame> SerializableEncryptionKeyFrames { get; set; }

        /// <summary>
        /// Used to serialize encryption key frames.
        /// </summary>
        [XmlArray("SEKF")]
        [XmlArrayItem("SKF")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SerializableEncryptionKeyFrame[] SerializableEncryptionKeyFrameArray
        {
            get => SerializableEncryptionKeyFrames.ToArray();
            set => SerializableEncryptionKeyFrames = value.ToList();
        }

        /// <summary>
        /// The start time of the sequence.
        /// </summary>
        [XmlIgnore]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Used to serialize the start time.
        /// </summary>
        [XmlAttribute("StartTime")]
        public string StartTimeString
        {
            get
            {
                return StartTime.ToString(DateTimeStringFormat, CultureInfo.InvariantCulture);
            }
            set
            {
                // Parsing uses the invariant culture and no DateTimeKind is set. Equals compares the
                // formatted strings, so the kind and sub-0.1 ms ticks are ignored there.
                StartTime = DateTime.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The end time of the sequence.
        /// </summary>
        [XmlIgnore]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Used to serialize the end time.
        /// </summary>
        [XmlAttribute("EndTime")]
        public string EndTimeString
        {
            get
            {
                return EndTime.ToString(DateTimeStringFormat, CultureInfo.InvariantCulture);
            }
            set
            {
                EndTime = DateTime.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Constructs a new encryption key sequence.
        /// </summary>
        public EncryptionKeySequence()
        {
            SerializableEncryptionKeyFrames = new List<SerializableEncryptionKeyFrame>();
        }

        /// <summary>
        /// Constructs a new encryption key sequence.
        /// </summary>
        public EncryptionKeySequence(DateTime startTime, DateTime endTime, List<SerializableEncryptionKeyFrame> encryptionKeyFrames)
        {
            // The list reference passed in is kept, not copied, so later changes by the caller
            // show up in this sequence.
            StartTime = startTime;
            EndTime = endTime;
            SerializableEncryptionKeyFrames = encryptionKeyFrames;
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="eks">The encryption key sequence to be copied.</param>
        public EncryptionKeySequence(EncryptionKeySequence eks)
        {
            StartTime = eks.StartTime;
            EndTime = eks.EndTime;
            // This reference is replaced on the next line, so the copy always gets its own list.
            // The frames in it are still shared by reference.
            SerializableEncryptionKeyFrames = eks.SerializableEncryptionKeyFrames;
            SerializableEncryptionKeyFrames = new List<SerializableEncryptionKeyFrame>();

            foreach (var key in eks.SerializableEncryptionKeyFrames)
            {
                SerializableEncryptionKeyFrames.Add(key);
            }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>True if provided pbject is equal to this instance.</returns>
        public bool Equals(EncryptionKeySequence other)
        {
            if (other == null)
            {
                return false;
            }

            // Comparing the formatted strings makes two times that differ only below 0.1 ms count
            // as equal.
            bool isEquals = StartTimeString == other.StartTimeString && EndTimeString == other.EndTimeString
                && SerializableEncryptionKeyFrames.Count == other.SerializableEncryptionKeyFrames.Count;

            if (isEquals)
            {
                for (int i = 0; i < SerializableEncryptionKeyFrames.Count; i++)
                {
                    if (!SerializableEncryptionKeyFrames[i].Equals(other.SerializableEncryptionKeyFrames[i]))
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
            {
                // For null this calls object.Equals(null), which returns false.
                return base.Equals(obj);
            }

            if (!(obj is EncryptionKeySequence))
            {
                return false;
            }

            return Equals(obj as EncryptionKeySequence);
        }

        public override int GetHashCode()
        {
            // The hash uses the formatted strings and the frame count, which Equals also compares,
            // so equal sequences hash the same.
            return StartTimeString.GetHashCode() ^ EndTimeString.GetHashCode() ^ SerializableEncryptionKeyFrames.Count.GetHashCode();
        }
    }
}
