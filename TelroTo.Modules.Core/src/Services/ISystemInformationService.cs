using TelroTo.Common;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// The Security Center system this update service belongs to.
    /// </summary>
    public interface ISystemInformationService
    {
        /// <summary>The system id of the directory, or null when the directory cannot be asked.</summary>
        string GetSystemId();

        /// <summary>The directory's data collection policy; Unknown when the directory cannot be asked.</summary>
        CollectionPolicy GetCollectionPolicy();
    }
}
