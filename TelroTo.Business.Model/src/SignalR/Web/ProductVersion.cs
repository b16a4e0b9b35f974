/*
 * Identifies one product by id, name and type, with a Version object and a friendly version
 * string.
 */
using System;

namespace TelroTo.Business.Model.SignalR.Web
{
    public class ProductVersion
    {
        public int Id { get; set; }
        public string ProductName { get; set; }
        public GpackItemType ProductType { get; set; }
        public Version Version { get; set; }
        public string FriendlyVersion { get; set; }
    }
}
