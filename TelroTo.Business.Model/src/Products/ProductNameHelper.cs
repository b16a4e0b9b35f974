/*
 * Maps product Guids to human-readable names and to regex patterns for their uninstall display
 * names. Both methods compare the id against the ProductIds constants in turn and return on the
 * first match. LantedorProduct.Name uses GetName whenever no name has been set explicitly.
 */
using System;
using TelroTo.Common.Constants;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Model.Products
{
    public class ProductNameHelper
    {
        /// <summary>
        /// Returns a localized label from CommonResources; the checks are equality tests, so their
        /// order only affects speed. Example: passing ProductIds.Patroller skips six checks and
        /// returns the Patroller label.
        /// </summary>
        public static string GetName(Guid productId)
        {
            // Only ids present in this chain get a specific name. A new product needs a branch
            // here to avoid the unsupported label.
            if (productId == ProductIds.LorleTro)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_LORLETRO;
            }
            else if (productId == ProductIds.LantedorSelfUpdater)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_SELF_UPDATER;
            }
            else if (productId == ProductIds.SystemAvailabilityMonitor)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_SYSTEM_AVAILABILITY_MONITOR;
            }
            else if (productId == ProductIds.SecurityCenter)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER;
            }
            else if (productId == ProductIds.SecurityCenterSdk)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER_SDK;
            }
            else if (productId == ProductIds.SecurityCenterMobile)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER_MOBILE;
            }
            else if (productId == ProductIds.Patroller)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_PATROLLER;
            }
            else if (productId == ProductIds.Talrorix)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_TALRORIX;
            }
            else if (productId == ProductIds.Windows)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_MICROSOFT_WINDOWS;
            }
            else if (productId == ProductIds.StreamvaultControlPanel)
            {
                return CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_STREAMVAULT_CONTROL_PANEL;
            }

            // Any unmatched id, including Guid.Empty, gets the unsupported label rather than an
            // exception.
            return CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_UNSUPPORTED;
        }

        /// <summary>
        /// The regular expression that matches the display name of the product's uninstall entry.
        /// A product without a known display name throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDisplayNameRegex(Guid productId)
        {
            // Covers only eight products. Talrorix and Windows have names in GetName but fall
            // through here to the exception. Callers must check the id first or catch the
            // exception.
            if (productId == ProductIds.LorleTro) return GlobalConstants.UPDATER_SERVICE_DISPLAY_NAME_REGEX;
            if (productId == ProductIds.LantedorSelfUpdater) return GlobalConstants.SELF_UPDATER_DISPLAY_NAME_REGEX;
            if (productId == ProductIds.SystemAvailabilityMonitor) return GlobalConstants.SAM_DISPLAY_NAME_REGEX;
            if (productId == ProductIds.SecurityCenter) return GlobalConstants.LANTEDOR_SECURITY_CENTER_DISPLAY_NAME_REGEX;
            if (productId == ProductIds.SecurityCenterSdk) return GlobalConstants.LANTEDOR_SECURITY_CENTER_SDK_DISPLAY_NAME_REGEX;
            if (productId == ProductIds.SecurityCenterMobile) return GlobalConstants.LANTEDOR_MOBILE_SERVER_DISPLAY_NAME_REGEX;
            if (productId == ProductIds.Patroller) return GlobalConstants.PATROLLER_DISPLAY_NAME_REGEX;
            if (productId == ProductIds.StreamvaultControlPanel) return GlobalConstants.STREAMVAULT_CONTROL_PANEL_DISPLAY_NAME_REGEX;
            // Reached for every id without a regex, naming the parameter and including the
            // offending Guid.
            throw new ArgumentOutOfRangeException(nameof(productId), productId, "No display name is known for this product.");
        }
    }
}
