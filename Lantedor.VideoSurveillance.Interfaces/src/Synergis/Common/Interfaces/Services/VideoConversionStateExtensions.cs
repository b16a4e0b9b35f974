namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// Extensions for <see cref="VideoConversionState"/>
    /// </summary>
    public static class VideoConversionStateExtensions
    {
        /// <summary>
        /// Indicates whether this instance is considered as a failure.
        /// </summary>
        /// <param name="state">The instance to check.</param>
        /// <returns><c>true</c> if this instance is considered as a failure; otherwise, <c>false</c>.</returns>
        public static bool IsFailure(this VideoConversionState state)
        {
            #region Switch

            // The default is true, so any state this switch does not know about counts as a
            // failure.
            switch (state)
            {
                case VideoConversionState.NoVideoAvailable:
                case VideoConversionState.FileNotFound:
                case VideoConversionState.EncryptedFile:
                case VideoConversionState.InvalidCodec:
                case VideoConversionState.ErrorOccured:
                    return true;
                case VideoConversionState.Cancelled:
                case VideoConversionState.Successful:
                case VideoConversionState.PartiallySuccessful:
                case VideoConversionState.ConversionStarted:
                // Undefined is not a failure here, even though VideoExportState.Undefined counts
                // as an error in IsAnError.
                case VideoConversionState.Undefined:
                    return false;
                default:
                    return true;
            }

            #endregion Switch
        }

        /// <summary>
        /// Determines whether the specified state is success or partial success.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns><c>true</c> if success or partial success; otherwise, <c>false</c>.</returns>
        public static bool IsSuccessOrPartialSuccess(this VideoConversionState state)
        {
            #region Switch

            // Only these two states return true. Every other state, including unknown ones,
            // returns false, so this is not simply the opposite of IsFailure. Cancelled and
            // Undefined are false in both methods.
            switch (state)
            {
                case VideoConversionState.Successful:
                case VideoConversionState.PartiallySuccessful:
                    return true;
                case VideoConversionState.Cancelled:
                case VideoConversionState.NoVideoAvailable:
                case VideoConversionState.FileNotFound:
                case VideoConversionState.EncryptedFile:
                case VideoConversionState.InvalidCodec:
                case VideoConversionState.ErrorOccured:
                case VideoConversionState.ConversionStarted:
                case VideoConversionState.Undefined:
                    return false;
                default:
                    return false;
            }

            #endregion Switch

        }
    }

}
