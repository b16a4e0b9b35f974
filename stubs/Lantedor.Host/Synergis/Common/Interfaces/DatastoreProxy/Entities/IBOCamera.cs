// Stand-in for the host platform's camera entity (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCamera).
using System.Collections.Generic;
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCamera : IBOEntity
    {
        /// <summary>The users holding the camera's PTZ lock, one per (local or remote) system.</summary>
        IList<LockingUserInfo> LockingUserMultilevelInfo { get; }

        bool IsGhostCamera { get; }

        bool IsWearableCamera { get; }

        /// <summary>The video encoder device of the camera.</summary>
        Guid VideoEncoderDevice { get; }
        int CameraSubType { get; }
        /// <summary>The unit the camera belongs to.</summary>
        Guid Unit { get; }
        TimeZoneInfo TimeZone { get; }

        /// <summary>Whether the camera reports that capability.</summary>
        bool IsFeatureSupported(Lantedor.VideoSurveillance.Common.Enumerations.CameraFeatureCapabilties capability);

        /// <summary>Whether the camera is a PTZ camera.</summary>
        bool IsPtz { get; }

        /// <summary>The PTZ commands the camera supports (null when it has none).</summary>
        Lantedor.Synergis.Common.Interfaces.Video.IPTZCapabilities PTZCapabilities { get; }

        Lantedor.Synergis.Common.Enumerations.RecordingState RecordingState { get; }

        /// <summary>Whether the camera's motion threshold is exceeded now.</summary>
        bool IsMotionThresholdExceeded { get; }

        /// <summary>Moves the PTZ camera to a preset; false when the command fails.</summary>
        bool GotoPreset(int presetNumber);

        /// <summary>Moves the PTZ camera to that absolute pan and tilt (degrees) and zoom; false when the command fails.</summary>
        bool MoveToPosition(double pan, double tilt, double zoom);
    }
}
