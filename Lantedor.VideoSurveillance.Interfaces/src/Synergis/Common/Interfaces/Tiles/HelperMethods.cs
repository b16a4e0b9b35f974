/*
 * Sets a video content's PTZ lock owner from the camera's multilevel locking entries, preferring
 * the entry that belongs to the given system.
 */
using System;
using System.Linq;
using Lantedor.VideoSurveillance.Common;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using IBOCamera = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCamera;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Helper methods.
    /// </summary>
    public static class HelperMethods
    {
        /// <summary>
        /// Updates the PTZ Lock Owner.
        /// </summary>
        public static void UpdatePtzLockOwner(this IVideoContent videoContent, IBOCamera camera, string systemId)
        {
            // When there are no locking entries, PtzLockOwner keeps its current value.
            if (!camera.LockingUserMultilevelInfo.IsNullOrEmpty())
            {
                // The entry matching systemId (case-sensitive) wins, then the first entry without
                // a RemoteSystemId, else Guid.Empty. For example, entries {A, S} and {B, none}
                // give A for systemId S and B for T.
                videoContent.PtzLockOwner = camera.LockingUserMultilevelInfo.FirstOrDefault(info => !string.IsNullOrEmpty(info.RemoteSystemId) && info.RemoteSystemId.Equals(systemId))?.UserId
                    ?? camera.LockingUserMultilevelInfo.FirstOrDefault(info => string.IsNullOrEmpty(info.RemoteSystemId))?.UserId
                    ?? Guid.Empty;
            }
        }
    }
}
