namespace TelroTo.Business.Model.SignalR.Legacy
{
    /// <summary>
    /// Severity that the update introduces.
    /// </summary>
    public enum UpdateSeverity
    {
        /// <summary>
        /// None is the zero default and ranks below Optional; numeric order runs from least to most
        /// severe, so comparisons depend on it.
        /// </summary>
        None = 0,

        /// <summary>
        /// Not important update. Provides a minor enhancement.
        /// </summary>
        Optional = 1,

        /// <summary>
        /// Recommended update to install. Provides weak enhancements and small fixes.
        /// </summary>
        Recommended = 2,

        /// <summary>
        /// Critical update to install. Has major enhancements and is a very important update for proper functioning.
        /// </summary>
        Critical = 3,
        Important = 4,
        Low = 5
    }
}
