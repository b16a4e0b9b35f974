/*
 * Reports the installation progress of one product: its type and name, the installation and result
 * states as strings, the new version, a friendly version and result details.
 */
using System;

namespace TelroTo.Business.Model.SignalR.Web
{
    public class ProductInstallationState
    {
        public GpackItemType ProductType { get; set; }
        public string Name { get; set; }
        public string InstallationState { get; set; }
        public string ResultState { get; set; }
        public Version NewVersion { get; set; }
        public string FriendlyVersion { get; set; }
        public string ResultDetails { get; set; }
    }
}
