using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    /// <summary>
    /// Result of validating a PTZ command. Values 6 to 8 are pinned explicitly, so their numbers
    /// hold even if members are added above them; keep existing values when extending.
    /// </summary>
    public enum PtzManagementCommandStatus
    {
        /// <summary>
        /// The command may be sent to the camera.
        /// </summary>
        Successful,
        /// <summary>
        /// Generic refusal when no more specific reason applies.
        /// </summary>
        Unsuccessful,
        /// <summary>
        /// The user issuing the command could not be resolved.
        /// </summary>
        UserNotFound,

        /// <summary>
        /// The agent cannot determine whether or not the user bypasses the lock due to privileges.
        /// </summary>
        UserDoesNotHavePrivilege,

        /// <summary>
        /// The PTZ sent a signal to Security Center but it is not found in cache or too recently created and not received yet.
        /// </summary>
        CameraNotFound,

        /// <summary>
        /// The camera is known but is not connected, so the command cannot reach it.
        /// </summary>
        CameraOffline,
        /// <summary>
        /// If the camera is explicitly locked, not even an administrator can control the PTZ.
        /// </summary>
        NonOverridableExplicitLock = 6,
        /// <summary>
        /// Implicit lock that no privilege level may override, like the explicit lock above.
        /// </summary>
        NonOverridableImplicitLock = 7,
        /// <summary>
        /// The proxy could not be reached, and the entity was not cached locally, so the command
        /// cannot be validated.
        /// </summary>
        ProxyOfflineAndEntityNotInCache = 8,
    }

    /// <summary>
    /// Checks a PTZ command against locks, privileges and camera state before it is carried out.
    /// </summary>
    public interface IPtzManagementAgent
    {
        /// <summary>
        /// Returns Successful only when the command may go ahead. Any other value names the reason
        /// for refusal.
        /// </summary>
        PtzManagementCommandStatus ValidatePtzCommand(IPtzCommand command);
    }
}
