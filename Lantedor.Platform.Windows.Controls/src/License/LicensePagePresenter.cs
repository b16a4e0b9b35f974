using System.Windows;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// Base presenter of a license page.
    /// </summary>
    public abstract class LicensePagePresenter : DependencyObject
    {
        /// <summary>
        /// Dependency property for whether the license page supports at least one license.
        /// </summary>
        public static readonly DependencyProperty IsContainingSupportedLicensesProperty =
            DependencyProperty.Register(
                nameof(IsContainingSupportedLicenses),
                typeof(bool),
                typeof(OptionsLicensePagePresenter),
                new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for the license page's name.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
            nameof(Name),
            typeof(string),
            typeof(LicensePagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Dependency property for the license page's icon.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            nameof(Icon),
            typeof(ImageSource),
            typeof(LicensePagePresenter),
            new PropertyMetadata(null));

        #region Properties

        /// <summary>
        /// Indicates whether the license page supports at least one license.
        /// </summary>
        public bool IsContainingSupportedLicenses
        {
            get => (bool)GetValue(IsContainingSupportedLicensesProperty);
            set => SetValue(IsContainingSupportedLicensesProperty, value);
        }

        /// <summary>
        /// Gets or sets the license page's name.
        /// </summary>
        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        /// <summary>
        /// Gets or sets the license page's icon.
        /// </summary>
        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the license content with the specified license information.
        /// </summary>
        /// <param name="licenseInfo">License information.</param>
        public abstract void UpdateLicense(ITLicenseInfo licenseInfo);

        /// <summary>
        /// Updates the license usage with the specific system configuration.
        /// </summary>
        /// <param name="config">The system configuration.</param>
        public virtual void UpdateLicenseUsage(IBOSystemConfiguration config)
        {
        }

        #endregion
    }
}
