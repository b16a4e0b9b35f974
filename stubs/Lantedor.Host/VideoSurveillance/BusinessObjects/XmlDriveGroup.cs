// Stand-in for the host platform's archive drive group: drives and the encoders archived on them, kept as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.VideoSurveillance.BusinessObjects
{
    [XmlRoot("DriveGroup")]
    public class XmlDriveGroup : IEquatable<XmlDriveGroup>
    {
        public static readonly Guid DefaultDiskGroupId = new Guid("00000000-0000-0000-0000-000000000001");
        public const string DefaultDiskGroupName = "Default Disk Group";

        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(XmlDriveGroup));

        public XmlDriveGroup()
        {
        }

        public XmlDriveGroup(Guid id, string name, List<XmlDrive> drives, List<XmlEncoderDiskInfo> associatedCameras)
        {
            Id = id;
            Name = name;
            Drives = drives ?? new List<XmlDrive>();
            AssociatedCameras = associatedCameras ?? new List<XmlEncoderDiskInfo>();
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public List<XmlDrive> Drives { get; set; } = new List<XmlDrive>();

        public List<XmlEncoderDiskInfo> AssociatedCameras { get; set; } = new List<XmlEncoderDiskInfo>();

        public string Serialize()
        {
            using (var writer = new StringWriter())
            {
                s_serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>The group written in <paramref name="xml"/>, or null when it isn't one.</summary>
        public static XmlDriveGroup Deserialize(string xml)
        {
            try
            {
                using (var reader = new StringReader(xml))
                    return (XmlDriveGroup)s_serializer.Deserialize(reader);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool Equals(XmlDriveGroup other)
            => other != null && Id == other.Id && Name == other.Name && Drives.SequenceEqual(other.Drives) && AssociatedCameras.SequenceEqual(other.AssociatedCameras);

        public override bool Equals(object obj) => Equals(obj as XmlDriveGroup);

        public override int GetHashCode() => Id.GetHashCode();
    }
}
