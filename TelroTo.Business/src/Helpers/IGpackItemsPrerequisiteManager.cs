/*
 * Declares operations that order GpackItem lists by their prerequisites. currentOrder and
 * orderedItems are passed by ref, so callers can thread one running counter and result list
 * through successive calls.
 */
using TelroTo.Business.Model.Items;
using System.Collections.Generic;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a gpack items prerequisite manager.
    /// </summary>
    public interface IGpackItemsPrerequisiteManager
    {
        IEnumerable<string> GetFirstLevelPrerequisiteHashes(List<GpackItem> items);

        void OrderItemsRecursive(List<GpackItem> items, string itemHash, ref int currentOrder, ref List<GpackItem> orderedItems);

        IEnumerable<GpackItem> OrderItemsWithoutPrerequisites(IEnumerable<GpackItem> gpackItems, ref int currentOrder);
    }
}
