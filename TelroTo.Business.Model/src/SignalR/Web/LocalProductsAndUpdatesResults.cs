/*
 * Groups per-product results under a string Id. The list starts out null.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.SignalR.Web
{
    public class LocalProductsAndUpdatesResults
    {
        public string Id { get; set; }

        public List<LocalProductsAndUpdatesResult> LocalProductsAndUpdates { get; set; }
    }
}
