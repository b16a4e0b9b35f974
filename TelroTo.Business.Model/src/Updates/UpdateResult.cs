namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// The final result of the update operation.
    /// </summary>
    public enum UpdateResult
    {
        /// <summary>
        /// None is the zero default, meaning no result yet. The order must match the Web
        /// UpdateResult because values convert between the two.
        /// </summary>
        None,

        /// <summary>
        /// The update operation has completed successfully.
        /// </summary>
        Success,

        /// <summary>
        /// The update operation has completed with minor (non-blocking) errors.
        /// Example: uninstall of most recent version encountered an error, but the installation stll completed successfully.
        /// </summary>
        Warning,

        /// <summary>
        /// The update operation has terminated with major (blocking) error. Example: Update did not complete.
        /// </summary>
        Failure,
        RebootRequired
    }
}
