// Stand-in for the platform SDK's snapshot request (Lantedor.Sdk.Media.Video.SnapshotParameters).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class SnapshotParameters
    {
        /// <summary>True to take the snapshot with the digital zoom applied.</summary>
        public bool ApplyZoom { get; set; }
    }
}
