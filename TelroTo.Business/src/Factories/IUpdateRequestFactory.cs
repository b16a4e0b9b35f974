using TelroTo.Business.Model.Updates;
using System.Collections.Generic;

namespace TelroTo.Business.Factories
{
    /// <summary>
    /// The interface for a update request factory.
    /// </summary>
    public interface IUpdateRequestFactory
    {
        /// <summary>
        /// Gets the update request.
        /// </summary>
        /// <param name="updates">The updates.</param>
        /// <param name="install">If set to <c>true</c>, the update request will be to install updates.</param>
        /// <returns></returns>
        UpdateRequest GetUpdateRequest(IEnumerable<Update> updates, bool install);

        /// <summary>
        /// Gets an update request that only downloads the updates.
        /// </summary>
        /// <param name="updates">The updates.</param>
        UpdateRequest GetUpdateRequest(IEnumerable<Update> updates);
    }
}
