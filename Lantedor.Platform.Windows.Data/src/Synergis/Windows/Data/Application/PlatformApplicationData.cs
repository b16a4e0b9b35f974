namespace Lantedor.Synergis.Windows.Data.Application
{
    using System.Collections.Generic;
    using Lantedor.Synergis.Common.Config.Configurations;
    using static Lantedor.Synergis.Common.Config.Define;
    using Lantedor.Windows.Data.Application;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Windows.Data.FeatureManager;
    using ProductUpdate = Lantedor.Windows.Data.Application.ProductUpdate;

    /// <summary>
    /// The platform application data class.
    /// </summary>
    public abstract class PlatformApplicationData : ApplicationData
    {
        #region Properties

        /// <summary>
        /// Gets the copyright string.
        /// </summary>
        public override string Copyright
        {
            get
            {
                // The year comes from the local clock on each read. The localized string must
                // contain a {0} placeholder for it.
                return string.Format(TTrademark.GetString(StringId.Copyright), System.DateTime.Now.Year);
            }
        }

        /// <summary>
        /// Gets the patent string.
        /// </summary>
        public string Patent
        {
            get
            {
                return TLanguage.GetString(StringId.Patent);
            }
        }

        /// <summary>
        /// Gets the patent link string.
        /// </summary>
        public string PatentLink
        {
            get
            {
                return TLanguage.GetString(StringId.PatentLink);
            }
        }

        /// <summary>
        /// Gets the edition string.
        /// </summary>
        public override string Edition
        {
            get
            {
                Branding branding = Branding.Current;
                // Any loaded branding other than Empty decides the edition, even when its Edition
                // is null.
                if (branding != null && (branding != Branding.Empty))
                {
                    return branding.Edition;
                }

                // The Compact edition text applies only when no branding is loaded.
                if (FeatureAvailabilityManager.IsSecurityCenterCompact)
                {
                    return TLanguage.GetString(StringId.SecurityCenterCompact);
                }

                return base.Edition;
            }
        }

        /// <summary>
        /// Gets the product's updates.
        /// </summary>
        public override IList<ProductUpdate> Updates
        {
            get
            {
                // A new list is built on each read. It is empty when no installed product
                // information is found.
                var updates = new List<ProductUpdate>();

                // Retrieve the product information
                ProductXml productInfo = Product.GetCurrentInstalledProduct();
                if (productInfo != null)
                {
                    foreach (Lantedor.Synergis.Common.Config.Configurations.ProductUpdate update in productInfo.InstalledUpdates)
                    {
                        updates.Add(new ProductUpdate(update.DisplayedName, update.InstallDate));
                    }
                }

                return updates;
            }
        }

        /// <summary>
        /// Gets the current installed product version.
        /// </summary>
        public override string ProductVersion
        {
            get
            {
                ProductXml currentInstalledProduct = Product.GetCurrentInstalledProduct();
                if (currentInstalledProduct != null)
                {
                    var version = currentInstalledProduct.Version;

                    // For service packs/CUs/patch/updates, the version strings starts with the main version (ex: 5.0). So we need 
                    // to remove that part...
                    var releaseVersion = this.ReleaseVersionPrefix + ".";
                    // The trailing dot keeps versions such as "5.120.1" from matching. For
                    // example, "5.12.3456.78" becomes "3456.78".
                    if (version.StartsWith(releaseVersion))
                    {
                        version = version.Replace(releaseVersion, string.Empty);
                    }

                    return version;
                }
                else
                {
                    // For obfuscation reason we should not return empty string...
                    // Empty string in this case will prevent the application from starting
                    return "0.0";
                }
            }
        }

        /// <summary>
        /// Gets the release version.
        /// </summary>
        public override string ReleaseVersion
        {
            get
            {
                return Product.ProductVersion;
            }
        }

        /// <summary>
        /// Gets the release version prefix.
        /// </summary>
        public override string ReleaseVersionPrefix
        {
            get
            {
                // This must match the leading part of installed version strings for the
                // ProductVersion trimming to apply.
                return "5.12";
            }
        }

        /// <summary>
        /// Gets the product short title (name).
        /// </summary>
        public override string ShortTitle
        {
            get
            {
                // The short title is always the full title.
                return this.Title;
            }
        }

        /// <summary>
        /// Returns the full version string.
        /// </summary>
        public override string VersionString
        {
            get
            {
                return TLanguage.GetString(StringId.TagVersion);
            }
        }

        #endregion
    }
}
