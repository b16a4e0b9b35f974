/*
 * Describes one locally installed product, with its identifier, type, friendly and installed
 * versions, together with the list of updates found for it.
 */
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.ProductModels
{
    public class LocalProductsAndUpdatesResult
    {
        public string FriendlyVersionName { get; set; }

        public string ProductName { get; set; }

        public int Id { get; set; }

        public System.Version InstalledVersion { get; set; }

        public GpackItemType ProductType { get; set; }

        public List<CheckForUpdateProductResult> Updates { get; set; }
    }
}
