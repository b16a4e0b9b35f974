/*
 * Declares product and product-release lookups. Both kinds can be refreshed and then read in full,
 * filtered by an optional selector, or read singly. A product is found by Guid, and a release by
 * product id plus Version. Version checks report feature support, and a ProductChanged event is
 * exposed.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Common;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface IProductBusiness
    {
        event EventHandler ProductChanged;

        IEnumerable<Product> RefreshProducts();
        IEnumerable<Product> GetProducts(Func<Product, bool> selector = null);
        Product GetProduct(Guid id);
        bool IsVersionFiveSixOrGreater(Version version);
        bool IsCollectionPolicyOptionSupported(Version version);
        bool IsSqlUpgradeOptionSupported(Version version);
        /// <summary>
        /// This returns notes keyed by GpackItemType, one string per type.
        /// </summary>
        Dictionary<GpackItemType, string> GetProductNotes();
        void RefreshProductReleases();
        IEnumerable<ProductRelease> GetProductReleases(Func<ProductRelease, bool> selector = null);
        ProductRelease GetProductRelease(Guid productId, Version version);
    }
}
