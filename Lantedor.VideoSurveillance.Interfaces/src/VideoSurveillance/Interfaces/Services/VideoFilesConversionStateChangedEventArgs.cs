namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Represents conversion state
    /// </summary>
    public sealed class VideoFilesConversionStateChangedEventArgs
    {

        /// <summary>
        /// Gets the count of conversions which are currently ongoing.
        /// </summary>
        public int OngoingConversionsCount { get; }

        /// <summary>
        /// Gets the count of conversions which have completed.
        /// </summary>
        public int CompletedConversionsCount { get; }

        /// <summary>
        /// Whether one of the conversion has warnings
        /// </summary>
        public bool HasWarnings { get; }


        /// <summary>
        /// Whether one of the conversion has errors
        /// </summary>
        public bool HasErrors { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoFilesConversionStateChangedEventArgs" /> class.
        /// </summary>
        /// <param name="ongoingConversionsCount">The ongoing conversions count.</param>
        /// <param name="completedConversionsCount">The completed conversions count.</param>
        /// <param name="hasErrors">if set to <c>true</c> one of the conversion generated errors] or <c>false</c> when all conversions have completed without errors.</param>
        /// <param name="hasWarnings">if set to <c>true</c> one of the conversion has warnings] or <c>false</c> when all conversions have completed without warnings.</param>
        public VideoFilesConversionStateChangedEventArgs(int ongoingConversionsCount, int completedConversionsCount, bool hasErrors, bool hasWarnings)
        {
            // Both counts are stored as given. No check is made that they are non-negative or that
            // they add up to any total.
            OngoingConversionsCount = ongoingConversionsCount;
            CompletedConversionsCount = completedConversionsCount;
            // HasErrors and HasWarnings are independent, so both can be true for the same batch.
            HasErrors = hasErrors;
            HasWarnings = hasWarnings;
        }
    }

}
