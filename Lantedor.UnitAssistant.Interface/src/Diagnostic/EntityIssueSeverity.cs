namespace Lantedor.UnitAssistant.Interface.Diagnostic
{
    /// <summary>
    /// Severity of an entity diagnostic.
    /// </summary>
    public enum EntityIssueSeverity
    {
        /// <summary>
        /// Only two levels exist, so code mapping them must handle both.
        /// </summary>
        Warning,

        /// <summary>
        /// Error is the higher severity.
        /// </summary>
        Error
    }
}
