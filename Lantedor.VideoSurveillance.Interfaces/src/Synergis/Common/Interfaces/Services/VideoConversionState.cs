namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// Enumerates the possible states when converting video contents.
    /// </summary>
    public enum VideoConversionState
    {
        /// <summary>
        /// The state of the conversion is undefined.
        /// </summary>
        Undefined,

        /// <summary>
        /// The video conversion is successful.
        /// </summary>
        Successful,

        /// <summary>
        /// The conversion is cancelled explicitly by the user during processing.
        /// </summary>
        Cancelled,

        /// <summary>
        /// The conversion process could not find the requested footage.
        /// </summary>
        NoVideoAvailable,

        /// <summary>
        /// One or more files does not exist
        /// </summary>
        FileNotFound,

        /// <summary>
        /// If the source file are encrypted
        /// </summary>
        EncryptedFile,

        /// <summary>
        /// The conversion process did not find proper decoder to render the exported video. 
        /// </summary>
        InvalidCodec,

        /// <summary>
        /// An unexpected error occurred during the conversion.
        /// </summary>
        ErrorOccured = 8,

        /// <summary>
        /// The conversion is successful but it contained no or contained incomplete video footage.
        /// </summary>
        PartiallySuccessful = 13,

        /// <summary>
        /// The conversion process is starting.
        /// </summary>
        ConversionStarted = 20,
    }
}
