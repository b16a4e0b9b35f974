using System.Collections.ObjectModel;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.License;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Enables initializers which specify a collection of LicenseInfo properties to be specified using type inference.
    /// </summary>
    public sealed class LicenseOptionList : ObservableCollection<LicenseOption>
    {
        /// <summary>
        /// Adds the license information.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="granted">if set to <c>true</c> [granted].</param>
        /// <param name="image">The image.</param>
        /// <remarks>This Add method is designed to support collection initializers.</remarks>
        public void AddLicenseInfo(string name, bool granted, ImageSource image)
        {
            // The granted flag is passed both as the value and as whether the option is supported.
            var option = new LicenseOption(name, granted, image, granted);
            Add(option);
        }

        /// <summary>
        /// Adds the license information.
        /// </summary>
        /// <param name="licenseItem">The License Item.</param>
        /// <param name="name">The name.</param>
        /// <param name="granted">if set to <c>true</c> [granted].</param>
        /// <param name="image">The image.</param>
        /// <remarks>This Add method is designed to support collection initializers.</remarks>
        public void AddLicenseInfo(LicenseItem licenseItem, string name, bool granted, ImageSource image)
        {
            var option = new LicenseOption(licenseItem, name, granted, image, granted);
            Add(option);
        }

        /// <summary>
        /// Adds the license information.
        /// </summary>
        /// <param name="licenseItem">The License Item.</param>
        /// <param name="name">The name.</param>
        /// <param name="expirationDate">The ExpirationDate.</param>
        /// <param name="image">The image.</param>
        /// <remarks>This Add method is designed to support collection initializers.</remarks>
        public void AddLicenseInfo(LicenseItem licenseItem, string name, System.DateTime expirationDate, ImageSource image)
        {
            // An expiration-date option is always marked supported, even when the date has passed;
            // expiry is judged by the colour converter.
            var option = new LicenseOption(licenseItem, name, expirationDate, image, true);
            Add(option);
        }

        /// <summary>
        /// Adds the license information.
        /// </summary>
        /// <param name="licenseItem">The License Item.</param>
        /// <param name="name">The name.</param>
        /// <param name="count">The count.</param>
        /// <param name="image">The image.</param>
        /// <remarks>This Add method is designed to support collection initializers.</remarks>
        public void AddLicenseInfo(LicenseItem licenseItem, string name, int count, ImageSource image)
        {
            // A count of zero marks the option unsupported; any non-zero count, including negative
            // values, marks it supported.
            var option = new LicenseOption(licenseItem, name, count, image, count != 0);
            Add(option);
        }

        /// <summary>
        /// Adds the license information.
        /// </summary>
        /// <param name="licenseItem">The License Item.</param>
        /// <param name="name">The name.</param>
        /// <param name="selection">The selection.</param>
        /// <param name="image">The image.</param>
        /// <remarks>This Add method is designed to support collection initializers.</remarks>
        public void AddLicenseInfo(LicenseItem licenseItem, string name, string selection, ImageSource image)
        {
            // A selection option is always marked supported, whatever the selection string is.
            var option = new LicenseOption(licenseItem, name, selection, image, true);
            Add(option);
        }
    }
}
