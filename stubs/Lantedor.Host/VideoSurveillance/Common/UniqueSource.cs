// Stand-in for the host platform's video types: identifies one stream source (a camera's stream) system-wide.
using System;

namespace Lantedor.VideoSurveillance.Common
{
    public class UniqueSource : IEquatable<UniqueSource>
    {
        public UniqueSource()
        {
        }

        public UniqueSource(Guid sourceId, Guid streamId)
        {
            SourceId = sourceId;
            StreamId = streamId;
        }

        public Guid SourceId { get; set; }
        public Guid StreamId { get; set; }

        public bool Equals(UniqueSource other) => other != null && SourceId == other.SourceId && StreamId == other.StreamId;
        public override bool Equals(object obj) => Equals(obj as UniqueSource);
        public override int GetHashCode() => SourceId.GetHashCode() ^ StreamId.GetHashCode();
        public override string ToString() => SourceId + "/" + StreamId;
    }
}
