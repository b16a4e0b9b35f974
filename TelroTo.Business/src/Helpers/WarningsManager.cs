using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Products;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Builds per-product warning lists shown before an update runs. Registry lookups go through
    /// RegistryManager, which tests can replace through the internal setter.
    /// </summary>
    public class WarningsManager
    {
        #region Fields

        private IRegistryManager m_registryManager;

        /// <summary>
        /// RegistryManager accessor with lazy initialization
        /// Use internyl instead of public because only the business layer has to interact with the registry manager
        /// </summary>
        internal IRegistryManager RegistryManager
        {
            // Created on first use only when nothing was assigned, so a test double set earlier is
            // never overwritten.
            get => m_registryManager ?? (m_registryManager = new RegistryManager());
            set => m_registryManager = value;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Get response warnings based on the result of analysis
        /// </summary>
        /// <param name="updatableProducts">Analysis result</param>
        /// <param name="selectedProducts">SC and all SC related products must be present for warnings</param>
        /// <returns>Response warnings for user interaction</returns>
        public List<ProductWarnings> GetWarnings(IEnumerable<Product> updatableProducts, List<ProductSelectedUpdate> selectedProducts)
        {
            var productWarningsList = new List<ProductWarnings>();

            // updatableProducts is enumerated here and again for each related product, so a lazily
            // evaluated sequence is re-run each time.
            foreach (var updatableProduct in updatableProducts)
            {
                // Only fill warnings for known product ids
                var gpackItemType = ConvertToGpackItemType(updatableProduct.Id);

                // Products whose id has no GpackItemType mapping get no entry at all, not even the
                // reboot warning.
                if (gpackItemType == null)
                {
                    continue;
                }

                // Fill warnings for each selected product.
                var productWarnings = new ProductWarnings
                {
                    ProductType = gpackItemType.Value,
                    Warnings = new List<string>()
                };

                // All products can cause a reboot
                productWarnings.Warnings.Add(CommonResources.STE_WARNING_COMPUTER_MIGHT_REBOOT);

                // Warnings based on fixed plugins installed
                if (gpackItemType == GpackItemType.SecurityCenter)
                {
                    // Plugin and Plan Manager checks apply only to the base Security Center id;
                    // hotfix types never reach this branch because product ids map only to
                    // SecurityCenter.
                    productWarnings.Warnings.AddRange(GetSecurityCenterWarnings());
                }

                // Warnings based on currently selected items
                productWarnings.Warnings.AddRange(GetWarningsBasedOnOtherProducts(gpackItemType.Value, selectedProducts, updatableProducts));

                productWarningsList.Add(productWarnings);
            }

            // Windows warning
            if (selectedProducts.Any(x => x.ProductType == GpackItemType.Windows))
            {
                // Windows is added from the selection, not from updatableProducts. If a Windows
                // product is also updatable, the list holds two Windows entries.
                productWarningsList.Add(new ProductWarnings
                {
                    ProductType = GpackItemType.Windows,
                    Warnings = new List<string>
                    {
                        CommonResources.STE_WARNING_COMPUTER_MIGHT_REBOOT
                    }
                });
            }

            return productWarningsList;
        }

        #endregion

        #region Test-Visible methods

        /// <summary>
        /// Get the specific warnings related to a Security Center installation / update
        /// </summary>
        internal List<string> GetSecurityCenterWarnings()
        {
            var warnings = new List<string>();

            // Check for features that CANNOT be updated automatically by GUS
            if (IsPlanManagerInstalled())
            {
                warnings.Add(CommonResources.STE_WARNING_PLAN_MANAGER_MANUAL_UPDATE);
            }

            // Check for features that CAN be updated automatically by GUS, but not by the Config tool
            var installedPlugins = GetInstalledPlugins();

            // When no plugins are found, no plugin warning is added, so the message never shows an
            // empty name list.
            if (installedPlugins != null && installedPlugins.Count > 0)
            {
                // Plugin names are shortened before joining. For example, "Lantedor - Foo Plugin"
                // becomes "Foo Plugin".
                installedPlugins = ObtainPluginShortNames(installedPlugins);
                warnings.Add(string.Format(CommonResources.STE_WARNING_PLUGINS_MANUAL_UPDATE, string.Join(", ", installedPlugins)));
            }

            return warnings;
        }

        /// <summary>
        /// Generate the warnings based on the other available and selected products
        /// </summary>
        internal List<string> GetWarningsBasedOnOtherProducts(GpackItemType currentItemType, List<ProductSelectedUpdate> updates, IEnumerable<Product> updatableProducts)
        {
            var warnings = new List<string>();

            // Get the related products that are installed in this machine, because these products are variable
            var relatedProducts = GetRelatedProducts(currentItemType);

            // Check the curent item type status. Only give warnings if the product is being updated.
            var currentItemTypeProductUpdate = FindUpdateByProductType(currentItemType, updates);

            // Nothing is returned unless the current product is selected and checked. A selection
            // entry with IsUpdateChecked false counts as not being updated.
            if (currentItemTypeProductUpdate != null && currentItemTypeProductUpdate.IsUpdateChecked)
            {
                foreach (var relatedProductType in relatedProducts)
                {
                    // Check if the related product is available for update
                    var relatedProductIsInstalled = IsProductInstalled(relatedProductType, updatableProducts);

                    // Check if the related product is being updated
                    var relatedProductIsBeingUpdated = FindUpdateByProductType(relatedProductType, updates);

                    // Related product is updatable but absent from the selection, so the user is
                    // warned about version compatibility.
                    if (relatedProductIsInstalled && relatedProductIsBeingUpdated == null)
                    {
                        warnings.Add(string.Format(CommonResources.STE_WARNING_PRODUCT_COMPATIBILITY,
                            GpackItemNameHelper.GetProductName(currentItemType), GpackItemNameHelper.GetProductName(relatedProductType)));
                    }
                    else if (relatedProductIsBeingUpdated != null && !relatedProductIsBeingUpdated.IsUpdateChecked)
                    {
                        warnings.Add(string.Format(CommonResources.STE_WARNING_UPDATE_PRODUCT_MANUALLY,
                            GpackItemNameHelper.GetProductName(relatedProductType)));
                    }
                }
            }

            return warnings;
        }

        /// <summary>
        /// Obtain the plugin's short names
        /// </summary>
        internal List<string> ObtainPluginShortNames(IEnumerable<string> pluginNames)
        {
            var result = new List<string>();

            foreach (var pluginName in pluginNames)
            {
                var shortenedPluginName = pluginName;
                // Only names with exactly one dash are shortened. "A - B" yields "B"; "A - B - C"
                // and names with no dash are kept whole.
                var splitPluginName = shortenedPluginName.Split('-');

                if (splitPluginName.Length == 2)
                {
                    shortenedPluginName = splitPluginName[1].Trim();
                }

                result.Add(shortenedPluginName);
            }

            return result;
        }

        #endregion

        #region Private methods

        // Check for installed products
        private bool IsProductInstalled(GpackItemType gpackItemType, IEnumerable<Product> updatableProducts)
        {
            // Any exception during the lookup is treated as not installed, so a failure suppresses
            // the warning instead of aborting GetWarnings.
            try
            {
                var productId = ConvertToProductId(gpackItemType);

                if (productId == null)
                {
                    return false;
                }

                // All three Security Center types map to the SecurityCenter product id, so
                // hotfixes count as installed when Security Center is updatable.
                return updatableProducts.FirstOrDefault(x => x.Id == productId) != null;
            }
            catch
            {
                // Ignored
            }

            return false;
        }

        private static List<GpackItemType> GetRelatedProducts(GpackItemType currentItemType)
        {
            var result = new List<GpackItemType>();

            // Types not listed here have no related products, so they only ever get the reboot
            // warning.
            switch (currentItemType)
            {
                case GpackItemType.SecurityCenter:
                    result.AddRange(new List<GpackItemType>
                    {
                        GpackItemType.SecurityCenterSdk,
                        GpackItemType.SecurityCenterMobile
                    });
                    break;
                case GpackItemType.SecurityCenterHotfix:
                    result.AddRange(new List<GpackItemType>
                    {
                        GpackItemType.SecurityCenterSdk,
                        GpackItemType.SecurityCenterMobile
                    });
                    break;
                case GpackItemType.SecurityCenterContinuousHotfix:
                    result.AddRange(new List<GpackItemType>
                    {
                        GpackItemType.SecurityCenterSdk,
                        GpackItemType.SecurityCenterMobile
                    });
                    break;
                case GpackItemType.SecurityCenterSdk:
                    result.AddRange(new List<GpackItemType>
                    {
                        GpackItemType.SecurityCenter,
                        GpackItemType.SecurityCenterMobile
                    });
                    break;
                case GpackItemType.SecurityCenterMobile:
                    result.AddRange(new List<GpackItemType>
                    {
                        GpackItemType.SecurityCenter,
                        GpackItemType.SecurityCenterSdk
                    });

                    break;
            }

            return result;
        }

        private static ProductSelectedUpdate FindUpdateByProductType(GpackItemType itemType, IEnumerable<ProductSelectedUpdate> updates)
        {
            // Those items are treaded all as the same in this context.
            // Would be cleaner if the Security Center product actually included the hotfixes as updates.
            var securityCenterTypes = new[] { GpackItemType.SecurityCenter, GpackItemType.SecurityCenterHotfix, GpackItemType.SecurityCenterContinuousHotfix };

            // Returns the first match in list order. A Security Center, hotfix or continuous
            // hotfix entry matches any of the three, so whichever appears first is returned.
            foreach (var update in updates)
            {
                if (update.ProductType == itemType)
                {
                    return update;
                }

                if (securityCenterTypes.Contains(itemType) && securityCenterTypes.Contains(update.ProductType))
                {
                    return update;
                }
            }

            return null;
        }

        private List<string> GetInstalledPlugins()
        {
            // Case insensitive plugin regex pattern
            // Regex breakdown:
            // - Starts with Lantedor
            // - Must contain either Plugin or Plugins
            // - Can include whitespaces
            string pattern = @"^(?=\bLantedor\S*\b.*)(?=.*\bPlugins\b|.*\bPlugin\b).+$";
            // The pattern needs both a word starting with Lantedor and the word Plugin or Plugins
            // anywhere in the name. Any case-insensitivity depends on the registry manager.
            return RegistryManager.GetProductNamesByProductNameRegex(pattern);
        }

        private bool IsPlanManagerInstalled()
        {
            // Case insensitive Plan Manager regex pattern
            // Regex breakdown:
            // - Starts with LantedorInstance(s)
            // - Can have whitespaces before
            // - Product version must follow has the form: 1.2
            // - Ends by Plan Manager without any other postfixe
            // - Can have whitespaces after
            string pattern = @"^(\s)*Lantedor\S*\sPlan\sManager\s\d+\.\d+(\s)*$";
            // Requires exactly a major.minor version at the end, so a name like "... Plan Manager
            // 5.2.1" does not match.
            return RegistryManager.GetProductNamesByProductNameRegex(pattern).Count > 0;
        }

        /// <summary>
        /// Hotfix types have no product id of their own; they are reached only through
        /// ConvertToProductId.
        /// </summary>
        private GpackItemType? ConvertToGpackItemType(System.Guid productId)
        {
            if (productId == ProductIds.LorleTro)
            {
                return GpackItemType.TelroTo;
            }
            
            if (productId == ProductIds.LantedorSelfUpdater)
            {
                return GpackItemType.LantedorSelfUpdater;
            }
            
            if (productId == ProductIds.SystemAvailabilityMonitor)
            {
                return GpackItemType.SystemAvailabilityMonitor;
            }
            
            if (productId == ProductIds.SecurityCenter)
            {
                return GpackItemType.SecurityCenter;
            }
           
            if (productId == ProductIds.SecurityCenterSdk)
            {
                return GpackItemType.SecurityCenterSdk;
            }
            
            if (productId == ProductIds.SecurityCenterMobile)
            {
                return GpackItemType.SecurityCenterMobile;
            }
            
            if (productId == ProductIds.Patroller)
            {
                return GpackItemType.Patroller;
            }
            
            if (productId == ProductIds.Talrorix)
            {
                return GpackItemType.Talrorix;
            }
           
            if (productId == ProductIds.Windows)
            {
                return GpackItemType.Windows;
            }
            
            if (productId == ProductIds.StreamvaultControlPanel)
            {
                return GpackItemType.StreamvaultControlPanel;
            }

            return null;
        }

        /// <summary>
        /// Many-to-one for Security Center, so converting a hotfix type and back gives
        /// SecurityCenter and not the original type.
        /// </summary>
        private Guid? ConvertToProductId(GpackItemType gpackItemType)
        {
            switch (gpackItemType)
            {
                case GpackItemType.SecurityCenter:
                    return ProductIds.SecurityCenter;
                case GpackItemType.SecurityCenterContinuousHotfix:
                    return ProductIds.SecurityCenter;
                case GpackItemType.SecurityCenterHotfix:
                    return ProductIds.SecurityCenter;
                case GpackItemType.Talrorix:
                    return ProductIds.Talrorix;
                case GpackItemType.Patroller:
                    return ProductIds.Patroller;
                case GpackItemType.TelroTo:
                    return ProductIds.LorleTro;
                case GpackItemType.LantedorSelfUpdater:
                    return ProductIds.LantedorSelfUpdater;
                case GpackItemType.SystemAvailabilityMonitor:
                    return ProductIds.SystemAvailabilityMonitor;
                case GpackItemType.SecurityCenterSdk:
                    return ProductIds.SecurityCenterSdk;
                case GpackItemType.SecurityCenterMobile:
                    return ProductIds.SecurityCenterMobile;
                case GpackItemType.Windows:
                    return ProductIds.Windows;
                case GpackItemType.StreamvaultControlPanel:
                    return ProductIds.StreamvaultControlPanel;
                default:
                    return null;
            }
        }

        #endregion
    }
}
