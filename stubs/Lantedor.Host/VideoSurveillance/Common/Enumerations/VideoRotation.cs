// Stand-in for the host platform's video enumerations: a clockwise rotation by a multiple of 90 degrees.
using System;

namespace Lantedor.VideoSurveillance.Common.Enumerations
{
    public readonly struct VideoRotation : IEquatable<VideoRotation>
    {
        public static readonly VideoRotation None = new VideoRotation(0);

        public VideoRotation(int angle)
        {
            if (angle % 90 != 0)
                throw new ArgumentException("Rotation must be a multiple of 90 degrees: " + angle, nameof(angle));
            Angle = ((angle % 360) + 360) % 360;
        }

        /// <summary>0, 90, 180 or 270.</summary>
        public int Angle { get; }

        public bool RequiresRotation => Angle != 0;

        public bool Equals(VideoRotation other) => Angle == other.Angle;
        public override bool Equals(object obj) => obj is VideoRotation other && Equals(other);
        public override int GetHashCode() => Angle;
        public override string ToString() => Angle + "°";
    }
}
