/*
 * Exposes product and product release data by passing calls through to two repositories. Change
 * events from the product repository are re-raised to this class's subscribers. It also holds
 * version thresholds that decide which options are supported, and builds a product note for the
 * security center listing its installed features.
 */
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Business.Repositories;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business
{
    public class ProductBusiness : IProductBusiness
    {
        private readonly ILoggerHelper _logger;
        private readonly IProductRepository _productRepository;
        private readonly IProductReleaseRepository _productReleaseRepository;
        
        public event EventHandler ProductChanged;

        public ProductBusiness(ILogHelperFactory logHelperFactory, IProductRepository productRepository, IProductReleaseRepository productReleaseRepository)
        {
            _productRepository = productRepository;
            _productReleaseRepository = productReleaseRepository;
            // Subscribed for the lifetime of this object. The handler re-raises the event with
            // this instance as sender and empty arguments, so the repository's original sender and
            // arguments are dropped.
            _productRepository.ProductChanged += ProductRepositoryOnEntityChanged;
            this._logger = logHelperFactory.CreateLoggerHelper(nameof(ProductBusiness));
        }

        private void ProductRepositoryOnEntityChanged(object sender, EventArgs eventArgs)
        {
            ProductChanged?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerable<Product> RefreshProducts()
        {
            return _productRepository.RefreshProducts();
        }

        public IEnumerable<Product> GetProducts(Func<Product, bool> selector = null)
        {
            return _productRepository.GetProducts(selector);
        }

        public Product GetProduct(Guid id)
        {
            return _productRepository.GetProduct(id);
        }

        public bool IsVersionFiveSixOrGreater(Version version)
        {
            return version != null && version >= new Version(5, 6);
        }

        public bool IsCollectionPolicyOptionSupported(Version version)
        {
            return version != null && version >= new Version(5, 6);
        }

        /// <summary>
        /// Minor parts are compared as numbers, so 5.9 is below the threshold while 5.10 and 5.11
        /// pass.
        /// </summary>
        public bool IsSqlUpgradeOptionSupported(Version version)
        {
            return version != null && version >= new Version(5, 10);
        }

        public Dictionary<GpackItemType, string> GetProductNotes()
        {
            Dictionary<GpackItemType, string> productNotes = new Dictionary<GpackItemType, string>();

            // If the product is missing or is not a SecurityCenter, the cast yields null and an
            // empty dictionary is returned.
            SecurityCenter securityCenter = _productRepository.GetProduct(ProductIds.SecurityCenter) as SecurityCenter;
            if (securityCenter is null)
            {
                return productNotes;
            }

            // Features are joined with ", " and inserted into the resource format string. The
            // result is stored under the Gpack key, so the dictionary holds at most this one
            // entry.
            string installedFeaturesNote = string.Format(CommonResources.STE_SECURITY_CENTER_INSTALLED_FEATURES, string.Join(", ", securityCenter.InstalledFeatures));
            productNotes.Add(GpackItemType.Gpack, installedFeaturesNote);

            return productNotes;
        }

        public void RefreshProductReleases()
        {
            _productReleaseRepository.RefreshProductReleases();
        }

        public IEnumerable<ProductRelease> GetProductReleases(Func<ProductRelease, bool> selector = null)
        {
            return _productReleaseRepository.GetMultiple(selector);
        }

        public ProductRelease GetProductRelease(Guid productId, Version version)
        {
            // A null version returns null without querying the repository.
            if (version is null)
            {
                return null;
            }

            return _productReleaseRepository.GetSingle(productId, version);
        }
    }
}
