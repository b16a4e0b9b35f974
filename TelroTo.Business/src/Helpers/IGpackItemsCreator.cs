using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Updates;
using System.Collections.Generic;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a gpack items creator.
    /// </summary>
    public interface IGpackItemsCreator
    {
        /// <summary>
        /// Gets the gpack items.
        /// </summary>
        /// <param name="updates">The updates.</param>
        /// <returns></returns>
        IEnumerable<GpackItem> GetGpackItems(IEnumerable<Update> updates);
    }
}
