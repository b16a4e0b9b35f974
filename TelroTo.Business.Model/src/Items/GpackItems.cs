/*
 * Groups the GpackItem entries of one gpack with its id, location and download flags, and provides
 * lookups over Items by type.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class GpackItems
    {
        public GpackItems()
        {
            Items = new List<GpackItem>();
        }

        public int GpackId { get; set; }

        public string GpackLocation { get; set; }

        public bool IsContentDownloaded { get; set; }

        public bool IsUpdateToolContentDownloaded { get; set; }

        public List<GpackItem> Items { get; set; }

        public string Name { get; set; }

        public bool Contains(GpackItemType itemType)
        {
            // Builds the full filtered list just to test whether it has any entries.
            var items = GetItemsByType(itemType);
            return items.Count > 0;
        }

        public List<GpackItem> GetItemsByType(GpackItemType itemType)
        {
            // A new list is returned on each call, so changing it leaves Items unchanged.
            var itemsByType = new List<GpackItem>();

            foreach (var item in Items)
            {
                if (item.Type == itemType)
                {
                    itemsByType.Add(item);
                }
            }

            return itemsByType;
        }

        public ApplicationProductItem GetUpdaterServiceItem()
        {
            // Returns the first item that is an ApplicationProductItem with type UpdaterService;
            // items of other classes with that type are skipped, and null means there is no match.
            foreach (var item in Items)
            {
                var serviceItem = item as ApplicationProductItem;
                if (serviceItem != null && serviceItem.Type == GpackItemType.UpdaterService)
                {
                    return serviceItem;
                }
            }

            return null;
        }
    }
}
