using Lantedor.Video.IO.Metadata;
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Lantedor.StreamManagement
{
    /// <summary>
    /// Represents a custom key frame used to serialize group of keys.
    /// </summary>
    public class SerializableEncryptionKeyFrame : IXmlSerializable, IEquatable<SerializableEncryptionKeyFrame>
    {
        /// <summary>
        /// String representing the the <see cref="EncryptionKeyFrame.Timestamp"/>.
        /// </summary>
        public const string DateTimeStringFormat = "yyyy-MM-ddTHH:mm:ss.ffff";

        /// <summary>
        /// The wrapped encryption key frame object.
        /// </summary>
        public EncryptionKeyFrame EncryptionKeyFrame { get; set; }

        /// <summary>
        /// Required default constructor.
        /// </summary>
        public SerializableEncryptionKeyFrame()
        {
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SerializableEncryptionKeyFrame(EncryptionKeyFrame encryptionKeyFrame)
        {
            EncryptionKeyFrame = encryptionKeyFrame;
        }

        /// <summary>
        /// Implement <see cref="IXmlSerializable.GetSchema"/> to fulfill
        /// the <see cref="IXmlSerializable"/> contract.
        /// </summary>
        /// <returns>Nothing, this function is never us.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Implement <see cref="IXmlSerializable.ReadXml(XmlReader)"/> to fulfill
        /// the <see cref="IXmlSerializable"/> contract.
        /// </summary>
        /// <param name="reader"> The reader to read the .</param>
        public void ReadXml(XmlReader reader)
        {
            EncryptionKeyFrame = new EncryptionKeyFrame();
            // ReadStartElement consumes the wrapper element. The frame attribute is then read from
            // the inner EKFrame element that WriteXml writes.
            reader.MoveToContent();

            // Read EncryptionKeyFrame element
            reader.ReadStartElement();

            if (!reader.IsEmptyElement)
            {
                string timestamp = reader.GetAttribute("FrameTimeStamp");
                // If the attribute is missing, Parse gets null and throws. Parsing uses the
                // invariant culture, as writing does.
                EncryptionKeyFrame.Timestamp = DateTime.Parse(timestamp, CultureInfo.InvariantCulture);

                // The subtree reader limits ReadToFollowing to the key data of this frame.
                using (XmlReader frameReader = reader.ReadSubtree())
                {
                    while (frameReader.ReadToFollowing("Base64StringKeyData"))
                    {
                        // Read start element
                        frameReader.Read();

                        // Read base64
                        var encryptionKeyData = EncryptionKeyData.Read(Convert.FromBase64String(frameReader.ReadString()));
                        EncryptionKeyFrame.AddKey(encryptionKeyData);
                    }
                }
            }

            // Move past the EKFrame element and consume the wrapper end tag.
            reader.Read();
            reader.ReadEndElement();
        }

        /// <summary>
        /// Implement <see cref="IXmlSerializable.WriteXml(XmlWriter)"/> to fulfill
        /// the <see cref="IXmlSerializable"/> contract.
        /// </summary>
        /// <param name="writer">The writer to write the .</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EKFrame");
            // The element's timestamp is rounded to 0.1 ms by the format, so the same precision
            // limit as for key sequences applies.
            writer.WriteAttributeString("FrameTimeStamp", EncryptionKeyFrame.Timestamp.ToString(DateTimeStringFormat, CultureInfo.InvariantCulture));

            foreach (var encryptionKeyData in EncryptionKeyFrame.EncryptionKeys)
            {
                writer.WriteElementString("Base64StringKeyData", Convert.ToBase64String(encryptionKeyData.Serialize()));
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>True if provided pbject is equal to this instance.</returns>
        public bool Equals(SerializableEncryptionKeyFrame other)
        {
            if (other == null)
            {
                return false;
            }

            // Keys are compared through their serialized bytes in order, and EncryptionKeys is
            // enumerated again for every index.
            bool isEquals = EncryptionKeyFrame.Timestamp.ToString(DateTimeStringFormat, CultureInfo.InvariantCulture) == other.EncryptionKeyFrame.Timestamp.ToString(DateTimeStringFormat, CultureInfo.InvariantCulture)
                && EncryptionKeyFrame.EncryptionKeys.Count() == other.EncryptionKeyFrame.EncryptionKeys.Count();

            if (isEquals)
            {
                for (int i = 0; i < EncryptionKeyFrame.EncryptionKeys.Count(); i++)
                {
                    if (!(Convert.ToBase64String(EncryptionKeyFrame.EncryptionKeys.ElementAt(i).Serialize()).Equals(Convert.ToBase64String(other.EncryptionKeyFrame.EncryptionKeys.ElementAt(i).Serialize()))))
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
                return base.Equals(obj);
            }

            if (!(obj is SerializableEncryptionKeyFrame))
            {
                return false;
            }

            return Equals(obj as SerializableEncryptionKeyFrame);
        }

        public override int GetHashCode()
        {
            // The hash uses the formatted timestamp, which Equals also compares, so equal frames
            // hash the same.
            return EncryptionKeyFrame.Timestamp.ToString(DateTimeStringFormat, CultureInfo.InvariantCulture).GetHashCode();
        }
    }
}
