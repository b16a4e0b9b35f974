namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a installation operation.
    /// </summary>
    public interface IInstallationInformationJanitor
    {
        /// <summary>
        /// Deletes the items.
        /// </summary>
        void DeleteItems();
    }
}
