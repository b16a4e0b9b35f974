using System.Collections.Generic;
using TelroTo.Business.Model.Products;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Maintains a product on a specific system and the updates that are valid upon the product.
    /// </summary>
    public class CachedValidUpdates
    {
        /// <summary>
        /// A cache entry that stays usable only for the same system and the same product id and
        /// version.
        /// </summary>
        public string SystemId { get; }
        public IEnumerable<Update> Updates { get; }
        public Product Product { get; }

        public CachedValidUpdates(string systemId, IEnumerable<Update> updates, Product product)
        {
            SystemId = systemId;
            Updates = updates;
            Product = product;
        }

        public bool IsValid(string systemId, Product product)
        {
            // The system id comparison is ordinal and case-sensitive. A null Updates value always
            // invalidates the entry, even when everything else matches.
            return SystemId == systemId && Updates != null && AreProductsEqual(Product, product);
        }

        private bool AreProductsEqual(Product x, Product y)
        {
            // A null on either side means the products are not equal. Version uses ==, so two null
            // versions count as equal.
            return x != null && y != null && x.IdEquals(y) && x.Version == y.Version;
        }
    }
}
