// Stand-in for the host platform's association of an encoder (camera) with a drive group, with its retention.
using System;

namespace Lantedor.VideoSurveillance.BusinessObjects
{
    public class XmlEncoderDiskInfo : IEquatable<XmlEncoderDiskInfo>
    {
        public XmlEncoderDiskInfo()
        {
        }

        public XmlEncoderDiskInfo(Guid encoderId, bool retentionEnabled, int retentionPeriod, bool usesCustomSettings)
        {
            EncoderId = encoderId;
            RetentionEnabled = retentionEnabled;
            RetentionPeriod = retentionPeriod;
            UsesCustomSettings = usesCustomSettings;
        }

        public Guid EncoderId { get; set; }

        public bool RetentionEnabled { get; set; }

        public int RetentionPeriod { get; set; }

        public bool UsesCustomSettings { get; set; }

        public bool Equals(XmlEncoderDiskInfo other)
            => other != null && EncoderId == other.EncoderId && RetentionEnabled == other.RetentionEnabled && RetentionPeriod == other.RetentionPeriod && UsesCustomSettings == other.UsesCustomSettings;

        public override bool Equals(object obj) => Equals(obj as XmlEncoderDiskInfo);

        public override int GetHashCode() => EncoderId.GetHashCode();
    }
}
