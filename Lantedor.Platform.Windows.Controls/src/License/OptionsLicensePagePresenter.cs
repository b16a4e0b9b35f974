using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using Lantedor.Platform.Configuration;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Presenter of the license panel of the Platform Options page.
    /// </summary>
    public abstract class OptionsLicensePagePresenter : LicensePagePresenter
    {
        /// <summary>
        /// IsLicenseLimitBusted property. True if the License Limit of at least 1 license is busted.
        /// </summary>
        public static readonly DependencyProperty IsLicenseLimitBustedProperty =
            DependencyProperty.Register("IsLicenseLimitReached", typeof(bool), typeof(OptionsLicensePagePresenter),
                new UIPropertyMetadata(false, OnIsLicenseLimitBustedPropertyChanged));


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionsLicensePagePresenter"/> class.
        /// </summary>
        //--------------------------------------------------------------------------------------------
        protected OptionsLicensePagePresenter()
        {
            // The handler is attached once here, and LicenseList is only ever cleared and
            // refilled, never replaced. If the property were assigned a new list, the handler
            // would stay on the old one.
            LicenseList = new LicenseOptionList();
            LicenseList.CollectionChanged += OnLicenseListCollectionChanged;
            // Guid.Empty means no custom license items are added; subclasses set a real category
            // in their own constructors, which run after this one.
            CustomLicenseCategory = Guid.Empty;
        }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Raised when the License Limit of at least one license is busted. 
        /// </summary>
        //--------------------------------------------------------------------------------------------
        public event EventHandler<EventArgs<bool>> LicenseLimitBustedChanged;


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Raised when the license module is updated. 
        /// </summary>
        //--------------------------------------------------------------------------------------------
        public virtual event NotifyCollectionChangedEventHandler LicenseListChanged;


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the LicenseList collection that triggers an update of the IsContainingSupportedLicenses property when changed.
        /// </summary>
        //--------------------------------------------------------------------------------------------
        public LicenseOptionList LicenseList { get; set; }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// IsLicenseLimitBusted property getter and setter. True if the License limit of at least 1 license reached.
        /// </summary>
        //--------------------------------------------------------------------------------------------
        public bool IsLicenseLimitBusted
        {
            get => (bool)GetValue(IsLicenseLimitBustedProperty);
            set => SetValue(IsLicenseLimitBustedProperty, value);
        }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the unique identifier of the custom license category (i.e. feature/module) this panel should display.
        /// </summary>
        /// <value>
        /// The unique identifier of the custom license category this panel should display (e.g. AutoVu module).
        /// When left empty, no custom license items are added.
        /// </value>
        //--------------------------------------------------------------------------------------------
        protected Guid CustomLicenseCategory { private get; set; }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Sets up the license options from the license information.
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        //--------------------------------------------------------------------------------------------
        protected abstract void SetLicenseOptions(ITLicenseInfo licenseInfo);


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Called when IsLicenseLimitBusted property is changed.
        /// </summary>
        /// <param name="d">The dependency object instance onwhich the property changed.</param>
        /// <param name="e">The event arguments.</param>
        //--------------------------------------------------------------------------------------------
        private static void OnIsLicenseLimitBustedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback forwards the change to the instance so the
            // LicenseLimitBustedChanged event can be raised.
            if (d is OptionsLicensePagePresenter presenter)
            {
                presenter.OnIsLicenseLimitBustedPropertyChanged(e);
            }
        }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Called when IsLicenseLimitBusted property is changed.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        //--------------------------------------------------------------------------------------------
        private void OnIsLicenseLimitBustedPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // This fires only when the value actually changes; setting the same value again raises
            // nothing.
            LicenseLimitBustedChanged?.Invoke(this, new EventArgs<bool>((bool)e.NewValue));
        }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Called when the content of the LicenseList collection changes
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        //--------------------------------------------------------------------------------------------
        private void OnLicenseListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // look into the license options selected and check if there's at least
            // one of them supported
            var isContainingSupportedLicenses = false;
            // The scan stops at the first supported option. An empty list, as right after Clear,
            // gives false.
            foreach (var option in LicenseList)
            {
                isContainingSupportedLicenses |= option.IsSupported;
                if (isContainingSupportedLicenses) break;
            }
            IsContainingSupportedLicenses = isContainingSupportedLicenses;
            // This runs once for every Add and for the Clear, so listeners see each step while the
            // list is being rebuilt.
            LicenseListChanged?.Invoke(this, e);
        }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Update the License options.
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        //--------------------------------------------------------------------------------------------
        public override void UpdateLicense(ITLicenseInfo licenseInfo)
        {
            ExtractLicenseInfo(licenseInfo);
        }


        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Update the License usage.
        /// </summary>
        //--------------------------------------------------------------------------------------------
        public override void UpdateLicenseUsage(IBOSystemConfiguration config)
        {
            var isLicenseLimitBusted = false;
            foreach (var licenseOption in LicenseList)
            {
                // A usage value of -1 means the configuration reports no usage for that item, so
                // its row is left unchanged. A maximum of -1 means there is no limit.
                var usageCount = config.GetLicenseItemUsage(licenseOption.LicenseItem);
                var maxCount = config.GetLicenseItemMaxUsage(licenseOption.LicenseItem);
                if (usageCount != -1)
                {
                    licenseOption.Update(usageCount, maxCount);
                    // An item counts as over the limit only when usage is strictly greater than
                    // the maximum; usage equal to the maximum is not flagged. For example, 11 used
                    // of 10 is flagged, while 10 of 10 is not.
                    if (usageCount > maxCount && maxCount != -1)
                    {
                        isLicenseLimitBusted = true;
                    }
                }
            }

            // The flag is recomputed from scratch on every pass, so it clears once all items are
            // back within their limits.
            IsLicenseLimitBusted = isLicenseLimitBusted;
        }

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Add license items for section
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        /// <param name="sectionId">The product section id.</param>
        //--------------------------------------------------------------------------------------------
        private void AddNewCustomLicenseItemsForSection(LicenseOptionList licenseList, ITLicenseInfo licenseInfo, Guid sectionId)
        {
            var customLicenseItems = RetrieveCustomLicenseItemsForSection(licenseInfo, sectionId);
            // Custom entries whose LicenseItem id is already in the list are skipped, so a
            // built-in item always takes precedence over a custom one with the same id.
            var newCustomLicenseItems = customLicenseItems?.Where(customLicenseItem => IsLicenseItemIdentifierAvailableForSection(licenseList, customLicenseItem.Id)).ToList();
            if (newCustomLicenseItems?.Count > 0)
            {
                foreach (var customLicenseEntry in newCustomLicenseItems)
                {
                    // Entries with no value have no name or icon to show, so they are ignored.
                    if (customLicenseEntry.Value != null)
                    {
                        // If Count of the custom license item is greater than zero then a dynamic Custom License Item is expected. (i.e LauncherCount Custom Item). 
                        if (customLicenseEntry.Value.Count > 0)
                        {
                            // The continue keeps an entry with a count from also being added below
                            // as a yes/no flag.
                            licenseList.AddLicenseInfo(
                                customLicenseEntry.Id,
                                customLicenseEntry.Value.Name,
                                customLicenseEntry.Value.Count,
                                GetIcon(customLicenseEntry));
                            continue;
                        }
                        // An entry whose count is zero or negative is shown as an enabled feature
                        // rather than as a count.
                        licenseList.AddLicenseInfo(
                            customLicenseEntry.Id,
                            customLicenseEntry.Value.Name,
                            true, GetIcon(customLicenseEntry));
                    }
                }
            }
        }

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Determines whether the specified license item identifier is available for section.
        /// </summary>
        /// <param name="licenseList">The license list.</param>
        /// <param name="customLicenseEntry">The custom license entry.</param>
        /// <returns><newDocPara>True when custom license entry identification is available for section.</newDocPara></returns>
        //--------------------------------------------------------------------------------------------
        private static bool IsLicenseItemIdentifierAvailableForSection(LicenseOptionList licenseList, LicenseItem customLicenseEntry)
        {
            // This compares by LicenseItem identifier, not by display name.
            return !licenseList.Any(licenseItem => licenseItem.LicenseItem.Equals(customLicenseEntry));
        }

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Retrieves the custom license items for section.
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        /// <param name="sectionId">The section identifier.</param>
        /// <returns><newDocPara><see cref="CustomLicenseEntry"/> list</newDocPara></returns>
        //--------------------------------------------------------------------------------------------
        private List<CustomLicenseEntry> RetrieveCustomLicenseItemsForSection(ITLicenseInfo licenseInfo, Guid sectionId)
        {
            var sectionCustomLicenseItems = new List<CustomLicenseEntry>();
            // Only the first segment of the license is searched, and any null along the chain
            // gives an empty result.
            var customLicenseItems = licenseInfo?.ActualLicenseObject?.Segments?.FirstOrDefault()?.Entries?.OfType<CustomLicenseEntry>().ToList();

            if (customLicenseItems?.Count > 0)
            {

                foreach (var customLicenseItem in customLicenseItems)
                {
                    var groupKey = customLicenseItem?.Value?.GroupName;
                    // Group names that are not valid GUIDs never match any section.
                    if (Guid.TryParse(groupKey, out Guid groupGuid) && groupGuid == sectionId)
                    {
                        sectionCustomLicenseItems.Add(customLicenseItem);
                    }
                }
            }

            return sectionCustomLicenseItems;
        }

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the icon image.
        /// </summary>
        /// <param name="entry">The license entry.</param>
        /// <returns><see cref="ImageSource"/> of the license item, null when not available.</returns>
        //--------------------------------------------------------------------------------------------
        private ImageSource GetIcon(CustomLicenseEntry entry)
        {
            if (entry.Value != null)
            {
                // The URI icon is tried first; the embedded binary icon is used only when the URI
                // is empty or fails to load.
                var result = GetIconFromUri(entry.Value.ItemIconUri) ??
                             GetIconFromBinary(entry.Value.ItemIcon64);

                return result;
            }

            return null;
        }

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Extracts the license information from the TLicenseInfo.
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        //--------------------------------------------------------------------------------------------
        private void ExtractLicenseInfo(ITLicenseInfo licenseInfo)
        {
            if (licenseInfo == null)
                return;

            // Clearing before rebuilding stops items from piling up across repeated license
            // updates. A null license leaves the current list untouched.
            LicenseList.Clear();
            SetLicenseOptions(licenseInfo);

            // Custom items are added after the built-in ones and are not sorted, so they appear
            // after the alphabetical block.
            if (CustomLicenseCategory != Guid.Empty)
                AddNewCustomLicenseItemsForSection(LicenseList, licenseInfo, CustomLicenseCategory);
        }

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the image from URI.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns>Image source if the URI exist, Null otherwise</returns>
        //--------------------------------------------------------------------------------------------
        private ImageSource GetIconFromUri(string uri)
        {
            if (!string.IsNullOrEmpty(uri))
            {
                return BinaryToImageSource(Lantedor.Sentinel.Resources.ImageProvider.GetImageStream(uri));
            }

            return null;
        }

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the image from binary.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns></returns>
        //--------------------------------------------------------------------------------------------
        private ImageSource GetIconFromBinary(byte[] bytes)
        {
            if (bytes != null)
            {
                return BinaryToImageSource(bytes);
            }

            return null;
        }

        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Binaries to image source.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>Image source of the given Binary, Null if exception is thrown</returns>
        //--------------------------------------------------------------------------------------------
        private ImageSource BinaryToImageSource(byte[] bytes)
        {
            try
            {
                System.Windows.Media.Imaging.BitmapImage bi = null;
                void action()
                {
                    bi = new System.Windows.Media.Imaging.BitmapImage();
                    bi.BeginInit();
                    // The BitmapImage is created on the dispatcher thread so it belongs to the UI
                    // thread; by default a BitmapImage is not frozen and can be used only on the
                    // thread that created it.
                    bi.StreamSource = new MemoryStream(bytes);
                    bi.EndInit();
                }

                Dispatcher.SafeInvoke(action);
                return bi;

            }
            catch
            {
                // Any failure while decoding the image, including empty or corrupt bytes, results
                // in no icon rather than an exception.
                return null;
            }
        }
    }
}
