// Stand-in for the host platform's archive drive configuration (a folder on a drive where video is archived).
using System;
using System.Xml.Serialization;

namespace Lantedor.VideoSurveillance.BusinessObjects
{
    [XmlRoot("Drive")]
    public class XmlDrive : IEquatable<XmlDrive>
    {
        public const string DefaultDiskDirectory = "VideoArchives";

        public XmlDrive()
        {
        }

        public XmlDrive(string filePath, string directory, uint minFreeSpaceMegs, bool local, bool enabled)
        {
            FilePath = filePath;
            Directory = directory;
            MinFreeSpaceMegs = minFreeSpaceMegs;
            Local = local;
            Enabled = enabled;
        }

        public string FilePath { get; set; }

        public string Directory { get; set; }

        public uint MinFreeSpaceMegs { get; set; }

        public bool Local { get; set; }

        public bool Enabled { get; set; }

        public bool Equals(XmlDrive other)
            => other != null && FilePath == other.FilePath && Directory == other.Directory && MinFreeSpaceMegs == other.MinFreeSpaceMegs && Local == other.Local && Enabled == other.Enabled;

        public override bool Equals(object obj) => Equals(obj as XmlDrive);

        public override int GetHashCode() => (FilePath ?? string.Empty).GetHashCode() ^ (Directory ?? string.Empty).GetHashCode();
    }
}
