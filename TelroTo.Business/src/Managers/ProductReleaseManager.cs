/*
 * Holds one shared list of product releases behind a single lock: ReplaceAll swaps in a cloned
 * list whole, and each getter reads under the same lock and clones its results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Force.DeepCloner;
using TelroTo.Business.Model.ProductReleases;

namespace TelroTo.Business.Managers
{
    /// <summary>The product releases the online service last gave, kept in memory; callers get copies.</summary>
    public class ProductReleaseManager : IProductReleaseManager
    {
        private readonly object _lock = new object();
        private List<ProductRelease> _productReleases = new List<ProductRelease>();

        public void ReplaceAll(IEnumerable<ProductRelease> productReleases)
        {
            if (productReleases == null) throw new ArgumentNullException(nameof(productReleases));
            // Cloning runs before the lock is taken, so the lock guards only the reference swap
            // and readers see the old list or the new one whole.
            var copy = productReleases.Select(r => r.DeepClone()).ToList();
            lock (_lock) _productReleases = copy;
        }

        /// <summary>The release of the product with exactly this version, or null.</summary>
        public ProductRelease GetSingle(Guid productId, Version version)
        {
            // Version.Equals compares every component, so 1.2 does not match 1.2.0 (Build -1
            // against 0).
            lock (_lock)
                return _productReleases.FirstOrDefault(r => r.ProductId == productId && Equals(r.Version, version))?.DeepClone();
        }

        public IEnumerable<ProductRelease> GetMultiple(Func<ProductRelease, bool> selector = null)
        {
            // ToList runs inside the lock, so the returned list never enumerates the shared one
            // after the lock is released.
            lock (_lock)
                return _productReleases.Where(selector ?? (_ => true)).Select(r => r.DeepClone()).ToList();
        }
    }
}
