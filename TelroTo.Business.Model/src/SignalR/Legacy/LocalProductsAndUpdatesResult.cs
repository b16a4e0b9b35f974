/*
 * Describes one installed product in the legacy shape, with its installed version and type. Its
 * list of offered updates stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.SignalR.Legacy
{
    public class LocalProductsAndUpdatesResult
    {
        public string FriendlyVersionName { get; set; }
        public string ProductName { get; set; }
        public int Id { get; set; }
        public Version InstalledVersion { get; set; }
        public GpackItemType ProductType { get; set; }
        public List<CheckForUpdateProductResult> Updates { get; set; }
    }
}
