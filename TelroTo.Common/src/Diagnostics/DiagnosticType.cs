namespace TelroTo.Common.Diagnostics
{
    public enum DiagnosticType
    {
        /// <summary>
        /// None is 0, so it is the default.
        /// </summary>
        None,
        Success,
        Error,
        Warning,
        Inconclusive,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        Critical,
        Failed,
        Failure,
        InProgress,
        Information,
        Normal,
        Ok
    }
}
