/*
 * Holds one row per SDK certificate of a license, with its current usage, for the license page
 * bindings. UpdateLicense rebuilds the rows from the license info, with usage 0 and sorted by
 * ApplicationName. UpdateLicenseUsage then fills CurrentUsage from a system configuration, and
 * reloads once from config.License if the rows no longer match that configuration's certificates.
 * Each change of the collection recomputes IsContainingSupportedLicenses and raises
 * LicenseSdkCertificateUsageInfosChanged. Rows are DependencyObjects, so setting CurrentUsage
 * updates bound converters without rebuilding the list.
 */
using Lantedor.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.SDKCertificate;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// The presenter for license SDK certificate-related information.
    /// </summary>
    /// <seealso cref="Lantedor.Platform.Windows.Controls.License.LicensePagePresenter" />
    public class LicenseCertificatesPresenter : LicensePagePresenter
    {
        #region Properties

        /// <summary>
        /// The dependency property for the SDK certificate usage information list.
        /// </summary>
        public static readonly DependencyProperty SdkCertificateUsageInfosProperty =
            DependencyProperty.Register(
                nameof(SdkCertificateUsageInfos),
                typeof(ObservableCollection<SdkCertificateUsageInfo>),
                typeof(LicenseCertificatesPresenter),
                new PropertyMetadata(null));

        /// <summary>
        /// The list of SDK certificate usage information.
        /// </summary>
        public ObservableCollection<SdkCertificateUsageInfo> SdkCertificateUsageInfos
        {
            get => (ObservableCollection<SdkCertificateUsageInfo>)GetValue(SdkCertificateUsageInfosProperty);
            set => SetValue(SdkCertificateUsageInfosProperty, value);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the license SDK certificates usage information changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler LicenseSdkCertificateUsageInfosChanged;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseCertificatesPresenter"/> class.
        /// </summary>
        public LicenseCertificatesPresenter()
        {
            Name = TLanguage.GetString(7225);
            SdkCertificateUsageInfos = new ObservableCollection<SdkCertificateUsageInfo>();
            // The handler keeps IsContainingSupportedLicenses and the public event in step;
            // LoadCertificateUsageInfos moves this subscription to each new collection it creates.
            SdkCertificateUsageInfos.CollectionChanged += OnCertificateListCollectionChanged;
        }

        #region Methods

        private void OnCertificateListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This is recomputed on every change: clearing sets it to false, and adding rows
            // afterwards sets it back to true.
            IsContainingSupportedLicenses = SdkCertificateUsageInfos.Count > 0;
            // The collection's own event args are passed on, so listeners see the same action and
            // items.
            LicenseSdkCertificateUsageInfosChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Updates SDK certificates information with the specified license information.
        /// </summary>
        /// <param name="licenseInfo">License information.</param>
        public override void UpdateLicense(ITLicenseInfo licenseInfo)
        {
            ExtractCertificateInfo(licenseInfo);
        }

        /// <summary>
        /// Updates SDK certificates usage information with specified system configuration.
        /// </summary>
        /// <param name="config">System configuration.</param>
        public override void UpdateLicenseUsage(IBOSystemConfiguration config)
        {
            // Starting with isCertificateFetchedOnce false allows at most one reload from
            // config.License during this update.
            UpdateLicenseUsage(config, false);
        }

        private void ExtractCertificateInfo(ITLicenseInfo licenseInfo)
        {
            // A null license leaves the current rows untouched.
            if (licenseInfo == null) { return; }

            // Clearing raises a change on the current collection, so listeners see it empty before
            // LoadCertificateUsageInfos replaces it.
            SdkCertificateUsageInfos.Clear();
            LoadCertificateUsageInfos(licenseInfo.GetCertificates());
        }

        private void LoadCertificateUsageInfos(IEnumerable<SDKCertificateInfo> certificates)
        {
            if (SdkCertificateUsageInfos != null)
            {
                // Detaching from the old collection stops it from driving this presenter's state
                // once it has been replaced.
                SdkCertificateUsageInfos.CollectionChanged -= OnCertificateListCollectionChanged;
            }
            // Assigning a new collection changes the dependency property value, so bindings to
            // SdkCertificateUsageInfos switch to the new instance.
            SdkCertificateUsageInfos = new ObservableCollection<SdkCertificateUsageInfo>();
            SdkCertificateUsageInfos.CollectionChanged += OnCertificateListCollectionChanged;

            // Rows are gathered first so they can be sorted before they enter the observable
            // collection.
            var tempList = new List<SdkCertificateUsageInfo>();
            // certificates must not be null, because enumerating null throws.
            foreach (SDKCertificateInfo sdkCertificateInfo in certificates)
            {
                // Usage starts at 0 and stays there until UpdateLicenseUsage assigns a real value.
                tempList.Add(new SdkCertificateUsageInfo
                {
                    Certificate = sdkCertificateInfo,
                    CurrentUsage = 0
                });
            }

            // OrderBy sorts ascending by ApplicationName with the default comparer and keeps equal
            // names in their input order.
            SdkCertificateUsageInfos.AddRange(tempList.OrderBy(i => i.Certificate.ApplicationName));
        }

        /// <summary>
        /// The flag caps reloads at one per call chain. The recursive call passes true, which skips
        /// both mismatch checks, so usage is written to whatever rows the reload produced.
        /// </summary>
        private void UpdateLicenseUsage(IBOSystemConfiguration config, bool isCertificateFetchedOnce)
        {
            // For example, a configuration with 3 certificates and only 2 rows triggers a reload
            // followed by a second pass.
            if (config.Certificates.Count != SdkCertificateUsageInfos.Count && !isCertificateFetchedOnce)
            {
                LoadCertificateUsageInfos(config.License.GetCertificates());
                UpdateLicenseUsage(config, true);
                return;
            }

            foreach (SdkCertificateUsageInfo sdkCertificateUsageInfo in SdkCertificateUsageInfos)
            {
                // A row whose ApplicationId is missing from config.Certificates triggers the same
                // one-time reload. Returning right away stops work on the collection that was just
                // replaced.
                if (!config.Certificates.Contains(sdkCertificateUsageInfo.Certificate.ApplicationId) && !isCertificateFetchedOnce)
                {
                    LoadCertificateUsageInfos(config.License.GetCertificates());
                    UpdateLicenseUsage(config, true);
                    return;
                }

                // On the second pass this also runs for rows whose ApplicationId is missing from
                // config.Certificates.
                sdkCertificateUsageInfo.CurrentUsage = config.GetCertificateUsage(sdkCertificateUsageInfo.Certificate.ApplicationId);
            }
        }

        #endregion

        #region Structures

        /// <summary>
        /// The SDK certificate usage information
        /// </summary>
        /// <seealso cref="System.Windows.DependencyObject" />
        public class SdkCertificateUsageInfo : DependencyObject
        {
            /// <summary>
            /// The dependency property for certificate information.
            /// </summary>
            public static readonly DependencyProperty CertificateProperty =
                DependencyProperty.Register(
                    nameof(Certificate),
                    typeof(SDKCertificateInfo),
                    typeof(SdkCertificateUsageInfo),
                    new UIPropertyMetadata(null));

            /// <summary>
            /// The dependency property for the certificate usage.
            /// </summary>
            public static readonly DependencyProperty CurrentUsageProperty =
                DependencyProperty.Register(
                    nameof(CurrentUsage),
                    typeof(int),
                    typeof(SdkCertificateUsageInfo),
                    new UIPropertyMetadata(0));

            /// <summary>
            /// Gets or sets the certificate.
            /// </summary>
            public SDKCertificateInfo Certificate
            {
                get => (SDKCertificateInfo)GetValue(CertificateProperty);
                set => SetValue(CertificateProperty, value);
            }

            /// <summary>
            /// Gets or sets the current usage.
            /// </summary>
            public int CurrentUsage
            {
                // The value defaults to 0 from its metadata, and setting it notifies any bindings
                // on the row.
                get => (int)GetValue(CurrentUsageProperty);
                set => SetValue(CurrentUsageProperty, value);
            }
        }

        #endregion
    }
}
