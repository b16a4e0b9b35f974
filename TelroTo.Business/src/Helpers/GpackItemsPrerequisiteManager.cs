/*
 * Orders gpack items as a tree in which an item's PrerequisiteHash names the Hash of its parent.
 * GetFirstLevelPrerequisiteHashes finds the hashes the tree starts from. OrderItemsRecursive
 * numbers one hash and its descendants depth first, and OrderItemsWithoutPrerequisites numbers
 * items that have no parent and no IsPrerequisite flag. A shared ref counter carries the next
 * order number between these calls. The standalone pass reads the IsPrerequisite flag that the
 * recursive pass sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Helpers
{
    public class GpackItemsPrerequisiteManager : IGpackItemsPrerequisiteManager
    {
        private readonly ILoggerHelper m_logger;
        public GpackItemsPrerequisiteManager(ILogHelperFactory logHelperFactory)
        {
            m_logger = logHelperFactory.CreateLoggerHelper(nameof(GpackItemsPrerequisiteManager));
        }

        /// <summary>
        /// Returns root hashes in first-seen order with no duplicates. A root is either an item
        /// that has children but no parent of its own, or a parent hash that has no item behind it.
        /// Example: A has no parent, B names A, and C names X with no item X; the result is [A, X].
        /// Every item's Hash must be non-null, since Hash.Equals is called on each.
        /// </summary>
        public IEnumerable<string> GetFirstLevelPrerequisiteHashes(List<GpackItem> items)
        {
            var firstLevelPrereqHashes = new List<string>();

            foreach (var item in items)
            {
                var itemHasSubItems = items.Any(x => !string.IsNullOrWhiteSpace(x.PrerequisiteHash) && x.PrerequisiteHash.Equals(item.Hash));
                var prerequisiteHash = item.PrerequisiteHash;

                if (itemHasSubItems 
                    && string.IsNullOrWhiteSpace(prerequisiteHash) 
                    && !firstLevelPrereqHashes.Contains(item.Hash))
                {
                    firstLevelPrereqHashes.Add(item.Hash);
                }
                
                if (!string.IsNullOrWhiteSpace(prerequisiteHash)
                    && !firstLevelPrereqHashes.Contains(prerequisiteHash))
                {
                    // A parent hash with no item behind it still counts as a root, so
                    // OrderItemsRecursive can build a placeholder for it.
                    var itemIsSubItem = items.Any(x => x.Hash.Equals(prerequisiteHash));
                    var itemIsFirstLevelPrereq = items.Any(x => x.Hash.Equals(prerequisiteHash) && string.IsNullOrWhiteSpace(x.PrerequisiteHash));
                    if (!itemIsSubItem || itemIsFirstLevelPrereq)
                    {
                        firstLevelPrereqHashes.Add(prerequisiteHash);
                    }
                }
            }
            
            return firstLevelPrereqHashes;
        }

        /// <summary>
        /// Gives the item its Order, then recurses into each child in list order, so a subtree gets
        /// consecutive numbers. Example: with currentOrder 0, where A has children B and C and B
        /// has child D, the result is A=0, B=1, D=2, C=3, and currentOrder is left at 4. An item
        /// that is already ordered keeps its first Order, but its children are still visited.
        /// </summary>
        public void OrderItemsRecursive(List<GpackItem> items, string itemHash,ref int currentOrder, ref List<GpackItem> orderedItems)
        {
            var currentItem = items.FirstOrDefault(x => x.Hash.Equals(itemHash));
            var subItems = items.Where(x => !string.IsNullOrWhiteSpace(x.PrerequisiteHash) && x.PrerequisiteHash.Equals(itemHash)).ToList();

            // A hash with children but no item gets a placeholder. With neither, nothing is
            // numbered and currentOrder stays unchanged.
            if (currentItem == null)
            {
                if (subItems.Any())
                {
                    currentItem = CreatePrerequisiteFromSubItems(subItems, itemHash);
                }

                if (currentItem == null)
                {
                    return;
                }
            }

            if (!orderedItems.Contains(currentItem))
            {
                currentItem.IsPrerequisite = subItems.Any();
                currentItem.Order = currentOrder;

                orderedItems.Add(currentItem);
                currentOrder += 1;
            }

            foreach (var subItem in subItems)
            {
                OrderItemsRecursive(items, subItem.Hash, ref currentOrder, ref orderedItems);
            }
        }

        /// <summary>
        /// Numbers parentless, non-prerequisite items by Name, continuing from currentOrder, and
        /// returns them in that order.
        /// </summary>
        public IEnumerable<GpackItem> OrderItemsWithoutPrerequisites(IEnumerable<GpackItem> gpackItems, ref int currentOrder)
        {
            var orderedItems = new List<GpackItem>();

            var itemsWithoutSubItems = 
                gpackItems.Where(x => string.IsNullOrWhiteSpace(x.PrerequisiteHash) && !x.IsPrerequisite)
                    .OrderBy(x => x.Name);

            foreach (var itemWithoutSubItem in itemsWithoutSubItems)
            {
                itemWithoutSubItem.Order = currentOrder;
                currentOrder += 1;

                orderedItems.Add(itemWithoutSubItem);
            }
            return orderedItems;
        }

        /// <summary>
        /// Gives the type used for a synthesized parent from its child's type. Any type not listed
        /// yields null.
        /// </summary>
        internal static GpackItemType? GetPrerequisiteType(GpackItemType subItemType)
        {
            switch (subItemType)
            {
                case GpackItemType.Driver:
                    return GpackItemType.NIC;

                case GpackItemType.Package:
                    return GpackItemType.Driver;

                case GpackItemType.Plugin:
                    return GpackItemType.SecurityCenter;

                case GpackItemType.SecurityCenter:
                    return GpackItemType.Plugin;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a placeholder parent from the first child's Id, ProductId and PrerequisiteName.
        /// It is marked installed and not installable. An empty list or an unmapped type logs a
        /// warning and returns null, and OrderItemsRecursive then skips the hash.
        /// </summary>
        internal GpackItem CreatePrerequisiteFromSubItems(List<GpackItem> items, string prerequisite)
        {
            if (!items.Any())
            {
                m_logger.TraceWarning(CommonResources.STE_LOG_PREREQUISITE_NO_SUB_ITEM, prerequisite);
                return null;
            }

            var subItem = items.First();
            var itemName = subItem.PrerequisiteName;
            var itemType = GetPrerequisiteType(subItem.Type);

            if (!itemType.HasValue)
            {
                m_logger.TraceWarning(CommonResources.STE_LOG_PREREQUISITE_TYPE_NOT_SUPPORTED, prerequisite);
                return null;
            }

            var item = new GpackItem(subItem.Id, subItem.ProductId, itemType.Value, itemName, string.Empty)
            {
                Hash = prerequisite,
                IsInstallable = false,
                IsInstalled = true,
                PrerequisiteHash = string.Empty,
                PrerequisiteName = string.Empty
            };

            return item;
        }
    }
}
