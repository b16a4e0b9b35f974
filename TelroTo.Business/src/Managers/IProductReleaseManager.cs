/*
 * Declares a product release store that is replaced as a whole and read either by product id plus
 * Version or through an optional selector.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.ProductReleases;

namespace TelroTo.Business.Managers
{
    public interface IProductReleaseManager
    {
        void ReplaceAll(IEnumerable<ProductRelease> productReleases);
        ProductRelease GetSingle(Guid productId, Version version);
        IEnumerable<ProductRelease> GetMultiple(Func<ProductRelease, bool> selector = null);
    }
}
