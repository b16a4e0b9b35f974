/*
 * Describes one installed product for the web layer: its installed version, type, product GUID and
 * offered updates. ProductNotes starts as an empty list, while Updates stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.SignalR.Web
{
    public class LocalProductsAndUpdatesResult
    {
        public string FriendlyVersionName { get; set; }
        public string ProductName { get; set; }
        public int Id { get; set; }
        public Version InstalledVersion { get; set; }
        public GpackItemType ProductType { get; set; }
        public List<CheckForUpdateProductResult> Updates { get; set; }
        public IEnumerable<string> ProductNotes { get; set; } = new List<string>();

        public Guid ProductId { get; set; }
    }
}
