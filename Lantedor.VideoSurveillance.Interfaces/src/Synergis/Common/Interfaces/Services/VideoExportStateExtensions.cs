/*
 * Sorts each VideoExportState into error or non-error through a single switch in IsAnError.
 * Undefined counts as an error. Successful, Cancelled, PartiallySuccessful, ExportStarted and
 * MissingFiles are the only named non-error states. Any other value reaches the default branch and
 * is also treated as an error, so a state added to the enum later reports true until it is placed
 * in the false group.
 */
namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// Extension methods for the <see cref="Lantedor.Synergis.Common.Interfaces.Services.VideoExportState"/> class.
    /// </summary>
    public static class VideoExportStateExtensions
    {
        /// <summary>
        /// Returns a value indicating whether this instance is considered an error.
        /// </summary>
        /// <param name="state">The instance to check.</param>
        /// <returns><c>true</c> if error; otherwise, <c>false</c>.</returns>
        public static bool IsAnError(this VideoExportState state)
        {
            #region Switch

            // Cases that share a result are stacked, so moving a state between the two groups only
            // means moving its case label.
            switch (state)
            {
                // An export whose state was never set reports as an error, not as a neutral state.
                case VideoExportState.Undefined:
                case VideoExportState.NoVideoAvailable:
                case VideoExportState.SpecifiedServerUnavailable:
                case VideoExportState.ConnectionLost:
                case VideoExportState.EntityNotFound:
                case VideoExportState.MissingConfiguration:
                case VideoExportState.ErrorOccured:
                case VideoExportState.MaximumUnitPlaybackConnection:
                case VideoExportState.PlaybackCapacityReached:
                case VideoExportState.NotEnoughSpace:
                case VideoExportState.NoPathAvailable:
                case VideoExportState.ErrorFileCreation:
                case VideoExportState.ErrorFileAllocation:
                case VideoExportState.ErrorPathTooLong:
                case VideoExportState.ErrorNoWriteAccess:
                case VideoExportState.ErrorNoSessionDescriptor:
                case VideoExportState.ErrorGettingSequenceList:
                case VideoExportState.ErrorRTSPSession:
                case VideoExportState.ErrorPlaybackSourceDeleted:
                case VideoExportState.ErrorExportUnhandledException:
                case VideoExportState.ErrorLegacyExportAllSequenceEncrypted:
                case VideoExportState.ErrorRTSPSecureSession:
                case VideoExportState.ErrorUnauthorized:
                case VideoExportState.InsufficientPrivilege:
                case VideoExportState.UnableToSatisfy:
                case VideoExportState.ErrorExportAllSequenceEncrypted:
                case VideoExportState.ManagedApplianceUnreachable:
                    return true;
                case VideoExportState.Successful:
                case VideoExportState.Cancelled:
                case VideoExportState.PartiallySuccessful:
                case VideoExportState.ExportStarted:
                // MissingFiles sits with the non-error states, so callers that check only
                // IsAnError will not flag it.
                case VideoExportState.MissingFiles:
                    return false;
                // Any unnamed value, such as an integer cast to the enum, returns true.
                default:
                    return true;
            }

            #endregion Switch
        }
    }
}
