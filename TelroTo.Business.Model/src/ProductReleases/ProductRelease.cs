using System;

namespace TelroTo.Business.Model.ProductReleases
{
    /// <summary>
    /// A representation of a given release/available version for a LantedorProduct
    /// </summary>
    public class ProductRelease
    {
        /// <summary>
        /// Links the release to a product by Id.
        /// </summary>
        public Guid ProductId { get; set; }
        public Version Version { get; set; }
        public string Name { get; set; }
    }
}
