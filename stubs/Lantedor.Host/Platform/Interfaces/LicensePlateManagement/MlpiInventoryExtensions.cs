// Stand-in for the host platform's look-up of a parking facility rule's inventories by id.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public static class MlpiInventoryExtensions
    {
        /// <summary>The inventory with that id, when the rule has one.</summary>
        public static bool TryGetInventory(this IList<MlpiInventory> inventories, short id, out IMlpiInventory inventory)
        {
            inventory = null;
            foreach (MlpiInventory candidate in inventories)
            {
                if (candidate.Id == id)
                {
                    inventory = candidate;
                    return true;
                }
            }

            return false;
        }
    }
}
