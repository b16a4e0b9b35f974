/*
 * Shows one group of custom license entries as an options page. The page builds a presenter from a
 * group name and icon, and the presenter fills its license list from the current license info.
 * Entries are matched to a page by group name. A null or empty name, on the page or on an entry,
 * is replaced by the same localized default. Icons are taken from a URI first, and from raw image
 * bytes when the URI yields nothing.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Windows.Controls.Image;

namespace Lantedor.Platform.Windows.Controls.License
{
    public partial class LicenseCustomPage: OptionsLicensePage
    {
        #region Construction
        public LicenseCustomPage(string groupName=null,string groupIconUri=null, byte[] groupIcon64 =null)
        {
            // The presenter is created and assigned before InitializeComponent runs.
            Presenter = new LicenseCustomPagePresenter(groupName,groupIconUri, groupIcon64);
            InitializeComponent();
        }
        #endregion
    }

    public class LicenseCustomPagePresenter : OptionsLicensePagePresenter
    {
        #region Construction
        public LicenseCustomPagePresenter(string groupName, string groupIconUri, byte[] groupIcon64)
        {
            Name = GetGroupName(groupName);
            // An empty URI, or one whose image cannot be decoded, gives null, so the binary icon
            // is tried next; if both fail, Icon stays null.
            Icon = GetIconFromUri(groupIconUri) ?? GetIconFromBinary(groupIcon64);

        }
        #endregion

        #region Update
        protected override void SetLicenseOptions(ITLicenseInfo licenseInfo)
        {
            // Only the first segment's entries are read, and only the custom ones are kept. A null
            // anywhere in the chain leaves customItems null, and the list is left untouched.
            var customItems = licenseInfo?.ActualLicenseObject?.Segments?.FirstOrDefault()?.Entries
                ?.Where(x => x is CustomLicenseEntry)
                .Cast<CustomLicenseEntry>();
            if (customItems is not null)
            {
                // Keeps only entries of this page's group and adds them in name order. An entry
                // with an empty group name lands on a page built with no group name, because both
                // sides map to the default.
                foreach (var item in customItems
                    .Where(i => i?.Value is not null && GetGroupName(i?.Value.GroupName) == Name)
                    .OrderBy(i => i.Value.Name))
                {
                    var icon = GetIconFromUri(item.Value.ItemIconUri) ?? GetIconFromBinary(item.Value.ItemIcon64);
                    var count = item.Value.Count;
                    // A count of 5 adds the number 5. A count of zero adds the entry with false,
                    // and any negative count adds it with true.
                    if (count > 0)
                    {
                        LicenseList.AddLicenseInfo(item.Id, item.Value.Name, count, icon);
                    }
                    else if (count == 0)
                    {
                        LicenseList.AddLicenseInfo(item.Id, item.Value.Name, false, icon);
                    }
                    else //-1
                    {
                        LicenseList.AddLicenseInfo(item.Id, item.Value.Name, true, icon);
                    }
                }
            }

        }
        private ImageSource GetIconFromUri(string uri)
        {
            if(!string.IsNullOrEmpty(uri))
            {
                return BinaryToImageSource(ImageProvider.GetImageStream(uri));
            }
            return null;
        }
        private ImageSource GetIconFromBinary(byte[] bytes)
        {
            if (bytes != null)
            {
                return BinaryToImageSource(bytes);
            }
            return null;

        }

        /// <summary>
        /// Any failure while building the bitmap returns null instead of throwing, which lets
        /// callers fall back with ??.
        /// </summary>
        private ImageSource BinaryToImageSource(byte[] bytes)
        {
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = new MemoryStream(bytes);
                image.EndInit();
                return image; 
            }
            catch
            {
                return null;
            }
        }
        private string GetGroupName(string name)
        {
            return !string.IsNullOrEmpty(name) ? name : TLanguage.GetString(4332);
        }
        #endregion
    }
}
