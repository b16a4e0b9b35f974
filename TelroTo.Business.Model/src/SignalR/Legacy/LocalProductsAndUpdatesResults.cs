/*
 * Groups the per-product results under one Identifier. The list is null until assigned.
 */
using System.Collections.Generic;

namespace TelroTo.Business.Model.SignalR.Legacy
{
    public class LocalProductsAndUpdatesResults
    {
        public string Identifier { get; set; }
        public List<LocalProductsAndUpdatesResult> LocalProductsAndUpdates { get; set; }
    }
}
