// Stand-in for the host platform's audit metadata of an exported G64x video file: who exported it, where, when, and which sequences it holds.
using System;
using System.Collections.Generic;
using Lantedor.Geometry;

namespace Lantedor.Synergis.Common.Define
{
    public class G64xAuditMetadata
    {
        public string OperatorName { get; set; }

        public string WorkstationName { get; set; }

        /// <summary>When the file was exported, as written in the file.</summary>
        public string ExportTime { get; set; }

        /// <summary>Whether the file is encrypted.</summary>
        public bool Encryption { get; set; }

        public string Description { get; set; }

        public MetadataType MetadataType { get; set; }

        /// <summary>The video sequences in the file.</summary>
        public List<Sequence> Sequences { get; } = new List<Sequence>();

        /// <summary>One exported video sequence of a camera.</summary>
        public class Sequence
        {
            public string CameraName { get; set; }

            public DateTime StartTime { get; set; }

            public DateTime EndTime { get; set; }

            /// <summary>Where the camera stands (Coordinate.Empty when unknown).</summary>
            public Coordinate CameraLocation { get; set; } = Coordinate.Empty;
        }
    }
}
