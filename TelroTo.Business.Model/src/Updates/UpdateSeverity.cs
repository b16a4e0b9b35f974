namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Severity that the update introduces.
    /// </summary>
    public enum UpdateSeverity
    {
        /// <summary>
        /// The following members take implicit values 1 to 3. Inserting a member would shift them
        /// away from the explicit values in the SignalR copies.
        /// </summary>
        None = 0,

        /// <summary>
        /// Not important update. Provides a minor enhancement.
        /// </summary>
        Optional,

        /// <summary>
        /// Recommended update to install. Provides weak enhancements and small fixes.
        /// </summary>
        Recommended,

        /// <summary>
        /// Critical update to install. Has major enhancements and is a very important update for proper functioning.
        /// </summary>
        Critical,
        Important = 1,
        Low = 2
    }
}
