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
    }
}
