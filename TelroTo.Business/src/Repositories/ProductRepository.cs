/*
 * Works out which products are on this machine and stores them in the product manager, which all
 * read methods then query. A refresh merges three sources. The first is versions of known vendor
 * software, from installed-software detection topped up with versions named in a pending
 * installation request. The second is a Windows entry built from registry build info. The third is
 * generic products matched in the registry against blueprints from the update web service.
 * Blueprints are cached in the blueprint manager and downloaded again only once 24 hours have
 * passed since the last successful download. Every change the product manager reports is passed on
 * as ProductChanged.
 */
using TelroTo.Common.Scc.InstalledFeatures;
using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Business.Events;
using TelroTo.Business.Helpers;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Products;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Models;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy;

namespace TelroTo.Business.Repositories
{
    public class ProductRepository : IProductRepository
    {
        #region Fields

        /// <summary>
        /// Minimum number of hours between blueprint downloads, measured from the last successful
        /// one in GetProductBlueprints.
        /// </summary>
        private const int _refreshProductBlueprintsCacheDelayHours = 24;

        private readonly ILoggerHelper _logger;
        private readonly IInstalledSoftwareManager _installedSoftwareManager;
        private readonly IRegistryManager _registryManager;
        private readonly IProductBlueprintManager _productBlueprintManager;
        private readonly IProductManager _productManager;
        private readonly ILantedorServerConfigManager _lantedorServerConfigManager;
        private readonly IComputerManager _computerManager;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IInstallationRequestSerializer _serializer;
        private readonly IUpdateWebServiceFactory _updateWebServiceFactory;

        /// <summary>
        /// Starting at MinValue makes the first GetProductBlueprints call always download. Only a
        /// successful download moves it forward, so after a failure the download is tried again on
        /// the next call.
        /// </summary>
        private DateTime _productBlueprintsCacheLastRefreshTimestamp = DateTime.MinValue;

        #endregion

        #region Constructor

        public ProductRepository(ILogHelperFactory logHelperFactory,
            IInstalledSoftwareManager installedSoftwareManager,
            IRegistryManager registryManager,
            IProductBlueprintManager productBlueprintManager,
            IProductManager productManager,
            ILantedorServerConfigManager lantedorServerConfigManager,
            IComputerManager computerManager,
            IUpdaterServiceParameters updaterServiceParameters,
            IInstallationRequestSerializer serializer,
            IUpdateWebServiceFactory updateWebServiceFactory)
        {
            _installedSoftwareManager = installedSoftwareManager;
            _registryManager = registryManager;
            _productBlueprintManager = productBlueprintManager;
            _productManager = productManager;
            _lantedorServerConfigManager = lantedorServerConfigManager;
            _computerManager = computerManager;
            _updaterServiceParameters = updaterServiceParameters;
            _serializer = serializer;
            _updateWebServiceFactory = updateWebServiceFactory;

            // The repository listens to the product manager for its whole lifetime, so changes
            // made through ReplaceAll in RefreshProducts also raise ProductChanged.
            _productManager.EntityChanged += ProductManagerOnEntityChanged;

            _logger = logHelperFactory.CreateLoggerHelper("ProductRepository");
        }

        private void ProductManagerOnEntityChanged(object sender, EntityChangedEventArgs<Product> entityChangedEventArgs)
        {
            // The changed entity is dropped and EventArgs.Empty is sent, so subscribers learn only
            // that something changed and must query again.
            ProductChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Versions are gathered before generic products, and both feed one GetProducts call.
        /// ReplaceAll swaps in the whole set, so a product not detected this time disappears from
        /// the store. The return value is read back from the manager, not taken from the local
        /// list.
        /// </summary>
        public IEnumerable<Product> RefreshProducts()
        {
            var updatableSoftwareVersions = GetLantedorUpdatableSoftwareVersions();
            var genericProducts = GetGenericProducts();

            var products = GetProducts(updatableSoftwareVersions, genericProducts);

            _productManager.ReplaceAll(products);

            return _productManager.GetMultiple();
        }

        public IEnumerable<Product> GetInstalledProducts()
        {
            // A product counts as installed when it implements IInstallableProduct; the product
            // manager applies the filter.
            return GetProducts(p => p is IInstallableProduct);
        }

        /// <summary>
        /// A null selector is passed through unchanged to the product manager.
        /// </summary>
        public IEnumerable<Product> GetProducts(Func<Product, bool> selector = null)
        {
            return _productManager.GetMultiple(selector);
        }

        public Product GetProduct(Guid id)
        {
            return _productManager.GetSingle(id);
        }

        public event EventHandler ProductChanged;

        private IEnumerable<string> GetSecurityCenterFeatures(Version securityCenterVersion)
        {
            // With no version there is nothing to look up, and the null ends up as the
            // SecurityCenter product's InstalledFeatures.
            if (securityCenterVersion == null)
            {
                return null;
            }

            // The same regex is used for the installed location in GetLantedorProduct; the two must
            // stay in step or features and location can come from different entries.
            var registryInstalledFeatures = _registryManager.GetProductFeatures(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$", securityCenterVersion);
            // Features read from the registry for this version are combined by the helper with the
            // install location found by the same name regex, and only then renamed.
            var installLocationInstalledFeatures = ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(
                _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$"),
                registryInstalledFeatures);

            // Internal feature names become the labels shown for Security Center.
            return ConvertSecurityCenterFeaturesToFriendlyName(installLocationInstalledFeatures);
        }

        private Dictionary<InstalledSoftwareType, Version> GetLantedorUpdatableSoftwareVersions()
        {
            // The dictionary from detection is used as the result and extended in place below.
            var lantedorUpdatableSoftwareVersions = _installedSoftwareManager.GetLantedorUpdatableSoftwareVersions();

            // Versions named in the pending installation request; null when reading the request
            // failed, in which case only detected versions are returned.
            var currentlyUpdatingSoftwareVersions = GetCurrentlyUpdatingSoftwareVersions();
            if (currentlyUpdatingSoftwareVersions != null)
            {
                // Only types that detection did not find are added, so a detected version wins.
                // For example, detected SecurityCenter 5.8 plus a request with SecurityCenter 5.9
                // and Patroller 6.0 keeps 5.8 and adds Patroller 6.0.
                foreach (var currentlyUpdatingSoftwareVersion in currentlyUpdatingSoftwareVersions.Where(x => lantedorUpdatableSoftwareVersions.All(y => x.Key != y.Key)))
                {
                    if (!lantedorUpdatableSoftwareVersions.ContainsKey(currentlyUpdatingSoftwareVersion.Key))
                    {
                        lantedorUpdatableSoftwareVersions.Add(currentlyUpdatingSoftwareVersion.Key, currentlyUpdatingSoftwareVersion.Value);
                    }

                }
            }

            return lantedorUpdatableSoftwareVersions;
        }

        private IEnumerable<string> ConvertSecurityCenterFeaturesToFriendlyName(IEnumerable<string> installedSecurityCenterFeatures)
        {
            var result = new List<string>();

            // For example, ServerAdmin, ClientConfig and an unknown name Foo give Config Tool and
            // Foo; ServerAdmin is dropped and unmatched names are kept as they are.
            foreach (var installedSecurityCenterFeature in installedSecurityCenterFeatures)
            {
                if (installedSecurityCenterFeature == SecurityCenterInstallationType.ServerAdmin.ToString())
                {
                    // Skipping ServerAdmin.
                }
                else if (installedSecurityCenterFeature == SecurityCenterInstallationType.ClientConfig.ToString())
                {
                    result.Add("Config Tool");
                }
                else if (installedSecurityCenterFeature == SecurityCenterInstallationType.ClientCamera.ToString())
                {
                    result.Add("Security Desk");
                }
                else if (installedSecurityCenterFeature == SecurityCenterInstallationType.ServerAssist.ToString())
                {
                    result.Add("Expansion Server");
                }
                else if (installedSecurityCenterFeature == SecurityCenterInstallationType.Archiver.ToString())
                {
                    result.Add("Server");
                }
                else
                {
                    result.Add(installedSecurityCenterFeature);
                }
            }

            return result;
        }

        /// <summary>
        /// Entries with a null version are skipped, as are types with no case in GetLantedorProduct.
        /// A generic product whose Id is already taken is logged and left out, so the vendor and
        /// Windows entries are kept.
        /// </summary>
        private IList<Product> GetProducts(Dictionary<InstalledSoftwareType, Version> updatableSoftwareVersions, 
            IEnumerable<GenericProduct> genericProducts)
        {
            var products = new List<Product>();

            // Types mapped to a null version, for example from a request item with no
            // InstalledVersion, are not turned into products.
            foreach (var softwareVersion in updatableSoftwareVersions)
            {
                if (softwareVersion.Value != null)
                {
                    var product = GetLantedorProduct(softwareVersion);
                    if (product != null)
                    {
                        products.Add(product);
                    }
                }
            }

            // Windows is added after the vendor products and before the generic ones, so it takes
            // part in the duplicate-Id check below.
            var windowsProduct = GetWindowsProduct();
            if (windowsProduct != null)
            {
                products.Add(windowsProduct);
            }

            foreach (var genericProduct in genericProducts)
            {
                // The duplicate check compares Ids only, against everything added so far,
                // including generic products added earlier in this loop.
                if (products.Any(x => x.Id == genericProduct.Id))
                {
                    string logMessage = string.Format("Generic product {0}={1} can't be added because it's already in the list of known products",
                        nameof(Product.Id), genericProduct.Id);
                    _logger.TraceWarning(logMessage);
                }
                else
                {
                    products.Add(genericProduct);
                }
            }

            return products;
        }

        /// <summary>
        /// Builds the vendor products the same way as the first loop of GetProducts, but fetches
        /// the versions itself, including those from the pending installation request.
        /// </summary>
        private IEnumerable<Product> GetLantedorProducts()
        {
            var updatableSoftwareVersions = GetLantedorUpdatableSoftwareVersions();

            var products = new List<Product>();

            foreach (var softwareVersion in updatableSoftwareVersions)
            {
                if (softwareVersion.Value != null)
                {
                    var product = GetLantedorProduct(softwareVersion);
                    if (product != null)
                    {
                        products.Add(product);
                    }
                }
            }

            return products;
        }

        /// <summary>
        /// Appends generic products to the given list in place, using the same duplicate-Id rule as
        /// GetProducts. Fetching generic products can trigger a blueprint download.
        /// </summary>
        private void AddGenericProductsToProductList(IList<Product> products)
        {
            var genericProducts = GetGenericProducts();

            foreach (var genericProduct in genericProducts)
            {
                if (products.Any(x => x.Id == genericProduct.Id))
                {
                    string logMessage = string.Format("Generic product {0}={1} can't be added because it's already in the list of known products",
                        nameof(Product.Id), genericProduct.Id);
                    _logger.TraceWarning(logMessage);
                }
                else
                {
                    products.Add(genericProduct);
                }
            }
        }

        /// <summary>
        /// Turns one detected software type and version into a product. Each install location comes
        /// from an anchored registry name regex that allows leading and trailing whitespace and any
        /// non-space suffix after Lantedor. Types with no case give null, which callers skip.
        /// </summary>
        private Product GetLantedorProduct(KeyValuePair<InstalledSoftwareType, Version> kvp)
        {
            switch (kvp.Key)
            {
                case InstalledSoftwareType.UpdateService:
                    // Leading whitespace before Lantedor and trailing whitespace after Service are
                    // allowed, but nothing else may follow Service.
                    return new LantedorProduct
                    {
                        Id = TelroTo.Common.Constants.ProductIds.LorleTro,
                        Version = kvp.Value,
                        InstallLocation = _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sUpdate\sService(\s)*$")
                    };
                case InstalledSoftwareType.SecurityCenter:

                    // Features are computed before the object is built; a null version was already
                    // filtered out by the callers.
                    var installedFeatures = GetSecurityCenterFeatures(kvp.Value);
                    // Mode comes from the updater service parameters and ServerId from the server
                    // config manager, which supplies a default when no id is set.
                    return new SecurityCenter
                    {
                        Version = kvp.Value,
                        InstalledFeatures = installedFeatures,
                        Mode = _updaterServiceParameters.CurrentSecurityCenterMode,
                        ServerId = _lantedorServerConfigManager.GetServerIdOrDefault(),
                        InstallLocation = _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$")
                    };

                // Talrorix gets no InstallLocation, so it stays at the product's default.
                case InstalledSoftwareType.Talrorix:
                    return new LantedorProduct()
                    {
                        Id = TelroTo.Common.Constants.ProductIds.Talrorix,
                        Version = kvp.Value
                    };
                case InstalledSoftwareType.LantedorAutoUpdater:
                    return new LantedorProduct()
                    {
                        Id = TelroTo.Common.Constants.ProductIds.LantedorSelfUpdater,
                        Version = kvp.Value,
                        InstallLocation = _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sAuto\sUpdate(\s)*$")
                };
                // This pattern ends right after Agent, with no trailing whitespace allowed, unlike
                // the others.
                case InstalledSoftwareType.SystemAvailabilityMonitorAgent:
                    return new LantedorProduct()
                    {
                        Id = TelroTo.Common.Constants.ProductIds.SystemAvailabilityMonitor,
                        Version = kvp.Value,
                        InstallLocation = _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sSystem\sAvailability\sMonitor\sAgent$")
                };
                // Requires a major.minor version after AutoVu Patroller, for example "Lantedor
                // AutoVu Patroller 6.2".
                case InstalledSoftwareType.Patroller:
                    return new LantedorProduct()
                    {
                        Id = TelroTo.Common.Constants.ProductIds.Patroller,
                        Version = kvp.Value,
                        InstallLocation = _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sAutoVu\sPatroller\s\d+\.\d+(\s)*$")
                    };
                // Matches names such as "Lantedor Security Center 5.10 LTS SDK": after the version
                // there must be whitespace, an optional LTS, and then SDK.
                case InstalledSoftwareType.SecurityCenterSdk:
                    return new LantedorProduct()
                    {
                        Id = TelroTo.Common.Constants.ProductIds.SecurityCenterSdk,
                        Version = kvp.Value,
                        InstallLocation = _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)+(LTS\s+)?SDK(\s)*$")
                    };
                case InstalledSoftwareType.SecurityCenterMobile:
                    return new LantedorProduct()
                    {
                        Id = TelroTo.Common.Constants.ProductIds.SecurityCenterMobile,
                        Version = kvp.Value,
                        InstallLocation = _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sSecurity\sCenter\sMobile\sServer\s\d+\.\d+(\s)*$")
                    };
                // Accepts Streamvault, SV or StreamVault as the product name in the registry
                // entry.
                case InstalledSoftwareType.StreamvaultControlPanel:
                    return new LantedorProduct()
                    {
                        Id = TelroTo.Common.Constants.ProductIds.StreamvaultControlPanel,
                        Version = kvp.Value,
                        InstallLocation = _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\s(Streamvault|SV|StreamVault)\sControl\sPanel(\s)*$")
                    };
                default:
                    return null;

            }
        }

        /// <summary>
        /// A Windows product is built only when build info is found; a known OS name on its own is
        /// not enough.
        /// </summary>
        private Product GetWindowsProduct()
        {
            var softwareName = _registryManager.GetOperatingSystem();

            OperatingSystemBuildInfo buildInfo = _registryManager.GetOperatingSystemBuildInfo();

            if (buildInfo != null)
            {
                var bitness = _computerManager.GetOperatingSystemBitness();

                return new Windows()
                {
                    Name = softwareName,
                    Version = buildInfo.Version,
                    ReleaseId = buildInfo.VersionNumber,
                    Bitness = bitness,
                    EditionId = buildInfo.EditionId,
                    InstallationType = buildInfo.InstallationType
                };
            }

            return null;
        }

        /// <summary>
        /// Reads the pending installation request and keeps, for each software type, the version of
        /// the first item found. The result is empty when there is no request or no items, and null
        /// when reading it throws.
        /// </summary>
        private Dictionary<InstalledSoftwareType, Version> GetCurrentlyUpdatingSoftwareVersions()
        {
            try
            {
                Dictionary<InstalledSoftwareType, Version> updatableSoftwareVersions = new Dictionary<InstalledSoftwareType, Version>();

                // A missing request, items container or item list all lead to an empty dictionary
                // instead of an exception.
                var itemList = _serializer.DeserializeInstallationRequest()?.Items?.Items;

                if (itemList != null)
                {
                    foreach (GpackItem item in itemList)
                    {
                        // Item types with no mapping are ignored.
                        var categoryType = GetInstalledSoftwareType(item.Type);
                        if (categoryType != null)
                        {
                            // Only the first item of each type is kept, because SecurityCenter,
                            // FrameworkPatch and Model all map to SecurityCenter.
                            if (!updatableSoftwareVersions.ContainsKey(categoryType.Value))
                            {
                                updatableSoftwareVersions.Add(categoryType.Value, item.InstalledVersion);
                            }
                        }
                    }
                }

                return updatableSoftwareVersions;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_INSTALLATION_REQUESTS_DESERIALIZATION_EXCEPTION);
            }

            return null;
        }

        /// <summary>
        /// Maps installation-request item types to detected software types. Three item types share
        /// the SecurityCenter type, and unknown types give null.
        /// </summary>
        private InstalledSoftwareType? GetInstalledSoftwareType(GpackItemType gpackItemType)
        {
            switch (gpackItemType)
            {
                case GpackItemType.SecurityCenter:
                case GpackItemType.FrameworkPatch:
                case GpackItemType.Model:
                    return InstalledSoftwareType.SecurityCenter;

                case GpackItemType.Talrorix:
                    return InstalledSoftwareType.Talrorix;

                case GpackItemType.Patroller:
                    return InstalledSoftwareType.Patroller;

                case GpackItemType.UpdaterService:
                    return InstalledSoftwareType.UpdateService;

                case GpackItemType.LantedorAutoUpdate:
                    return InstalledSoftwareType.LantedorAutoUpdater;

                case GpackItemType.SystemAvailabilityMonitorAgent:
                    return InstalledSoftwareType.SystemAvailabilityMonitorAgent;

                case GpackItemType.SecurityCenterSdk:
                    return InstalledSoftwareType.SecurityCenterSdk;

                case GpackItemType.SecurityCenterMobile:
                    return InstalledSoftwareType.SecurityCenterMobile;

                case GpackItemType.StreamvaultControlPanel:
                    return InstalledSoftwareType.StreamvaultControlPanel;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds one generic product for each cached blueprint whose registry regex finds an
        /// installed product with a readable version.
        /// </summary>
        private IEnumerable<GenericProduct> GetGenericProducts()
        {
            IEnumerable<ProductBlueprint> productBlueprints = GetProductBlueprints();

            // With no blueprints, for example when no download has ever succeeded, there is
            // nothing to match.
            if (!productBlueprints.Any())
            {
                return Enumerable.Empty<GenericProduct>();
            }

            var genericProducts = new List<GenericProduct>();

            foreach (ProductBlueprint productBlueprint in productBlueprints)
            {
                GenericProduct genericProduct = GetGenericProduct(productBlueprint);

                // GetGenericProduct returns null when there is no registry match, no version or an
                // error, so those blueprints are dropped.
                if (genericProduct?.Version != null)
                {
                    genericProducts.Add(genericProduct);
                }
            }

            return genericProducts;
        }

        private IEnumerable<ProductBlueprint> GetProductBlueprints()
        {
            // For example, after a success at 08:00, a call at 07:59 the next day (23.98 h) uses
            // the cache, while one at 08:00 (24.0 h) downloads again.
            if ((DateTime.UtcNow - _productBlueprintsCacheLastRefreshTimestamp).TotalHours >= _refreshProductBlueprintsCacheDelayHours)
            {
                // The web service is disposed once this block ends, whether the download worked or
                // not.
                using (var updateWebService = _updateWebServiceFactory.GetUpdateWebService())
                {
                    try
                    {
                        var productBlueprints = updateWebService.GetProductBlueprints(_updaterServiceParameters.IsTestUnit);
                        // The cache is replaced only after a successful download; on failure the
                        // timestamp stays the same and the earlier blueprints are still returned
                        // below.
                        _productBlueprintManager.ReplaceAll(productBlueprints);
                        _productBlueprintsCacheLastRefreshTimestamp = DateTime.UtcNow;
                    }
                    catch (Exception ex)
                    {
                        _logger.TraceError(ex, "Failed to get product blueprints");
                    }
                }
            }

            // Always read from the blueprint manager, so callers get the cache whether or not a
            // download happened.
            return _productBlueprintManager.GetMultiple();
        }

        /// <summary>
        /// Matches one blueprint against the registry; every failure, including a null blueprint,
        /// is logged and turned into null.
        /// </summary>
        private GenericProduct GetGenericProduct(ProductBlueprint productBlueprint)
        {
            try
            {
                if (productBlueprint == null)
                {
                    // Thrown inside the try so a null blueprint is logged and handled like any
                    // other failure.
                    throw new ArgumentNullException(nameof(productBlueprint));
                }

                // The blueprint regex picks the latest matching product name, and that exact name
                // is then used to read the version.
                string productNameFromRegistry = _registryManager.GetLatestProductNameByProductNameRegex(productBlueprint.Regex);

                if (string.IsNullOrWhiteSpace(productNameFromRegistry))
                {
                    return null;
                }

                Version productVersionFromRegistry = _registryManager.GetProductVersionByProductName(productNameFromRegistry);

                if (productVersionFromRegistry == null)
                {
                    return null;
                }

                return new GenericProduct
                {
                    Id = productBlueprint.Id,
                    Name = productBlueprint.Name,
                    Version = productVersionFromRegistry,
                    HiddenFromUI = productBlueprint.HiddenFromUI,
                    InstallLocation = GetInstallLocation(productBlueprint.Regex)
                };
            }
            catch (Exception e)
            {
                // The null-conditional reads keep this message from failing when the blueprint
                // itself was null.
                var genericProductProperties = $"{nameof(GenericProduct.Id)}={productBlueprint?.Id}, " +
                                               $"{nameof(GenericProduct.Name)}={productBlueprint?.Name}, " +
                                               $"{nameof(ProductBlueprint.Regex)}={productBlueprint?.Regex}";
                _logger.TraceError(e, $"Failed to load generic product {genericProductProperties}");

                return null;
            }
        }

        /// <summary>
        /// Install locations are looked up by registry product name regex.
        /// </summary>
        private string GetInstallLocation(string regex)
        {
            return _registryManager.GetProductInstalledLocationByProductNameRegex(regex);
        }
    }

}
