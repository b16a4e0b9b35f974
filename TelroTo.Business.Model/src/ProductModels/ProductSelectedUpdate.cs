using System;

namespace TelroTo.Business.Model.ProductModels
{
    /// <summary>
    /// This model is used to select updates.
    /// </summary>
    public class ProductSelectedUpdate
    {
        /// <summary>
        /// A single update choice. IsUpdateChecked marks whether the user selected it.
        /// </summary>
        public string FriendlyVersion { get; set; }

        public int Id { get; set; }

        public bool IsUpdateChecked { get; set; }

        public Common.GpackItemType ProductType { get; set; }

        public Version Version { get; set; }
    }
}
