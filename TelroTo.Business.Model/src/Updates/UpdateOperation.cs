namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Include all possible states of an update operation step.
    /// </summary>
    public enum UpdateOperation
    {
        /// <summary>
        /// The update operation has not started yet.
        /// </summary>
        None,

        /// <summary>
        /// The update operation is downloading.
        /// </summary>
        Download,

        /// <summary>
        /// The update operation is extracting.
        /// </summary>
        Extract,

        /// <summary>
        /// The update operation is installing.
        /// </summary>
        Install,
        Installation
    }
}
