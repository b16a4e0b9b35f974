namespace Lantedor.Platform.Windows.Controls.License
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Common;
    using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
    using Lantedor.Platform.Interfaces.License;
    using Lantedor.Sentinel.Common.Interfaces.License;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.License;
    using Lantedor.Themes.Enumerations;
    using Lantedor.Threading;
    using Lantedor.Threading.Tasks;
    using System;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Windows;
    using PlatformFeatureFlags = Lantedor.Platform.Common.PlatformFeatureFlags;

    /// <summary>
    /// A License Overview page presenter.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class LicenseOverviewPagePresenter : LicensePagePresenter
    {
        #region Dependency Property

        /// <summary>
        /// The "CompanyNameValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty CompanyNameValueProperty = DependencyProperty.Register(
            nameof(CompanyNameValue),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The "CurrentPlan" dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentPlanProperty = DependencyProperty.Register(
            nameof(CurrentPlan),
            typeof(LicensePlan),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(LicensePlan.Standard));

        /// <summary>
        /// The "LicenseStatusStyle" dependency property.
        /// </summary>
        public static readonly DependencyProperty LicenseStatusStyleProperty = DependencyProperty.Register(
            nameof(LicenseStatusStyle),
            typeof(LabelType),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(LabelType.Normal));

        /// <summary>
        /// The "ExpirationStatusValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpirationStatusValueProperty = DependencyProperty.Register(
            nameof(ExpirationStatusValue),
            typeof(ExpirationStatus),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(ExpirationStatus.Active));

        /// <summary>
        /// The "ExpirationValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpirationValueProperty = DependencyProperty.Register(
            nameof(ExpirationValue),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The "LicenseStatusValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty LicenseStatusValueProperty = DependencyProperty.Register(
            nameof(LicenseStatusValue),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The "HasSma" dependency property.
        /// </summary>
        public static readonly DependencyProperty HasSmaProperty = DependencyProperty.Register(
            nameof(HasSma),
            typeof(bool),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(false));

        /// <summary>
        /// The "IsOnlineSma" dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOnlineSmaProperty = DependencyProperty.Register(
            nameof(IsOnlineSma),
            typeof(bool),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(false));

        /// <summary>
        /// The "PackageNameValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty PackageNameValueProperty = DependencyProperty.Register(
            nameof(PackageNameValue),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The "ShouldUpgradeSma" dependency property.
        /// </summary>
        public static readonly DependencyProperty ShouldUpgradeSmaProperty = DependencyProperty.Register(
            nameof(ShouldUpgradeSma),
            typeof(bool),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(false));

        /// <summary>
        /// The "ShowSubscriptionLicense" dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSubscriptionLicenseProperty = DependencyProperty.Register(
            nameof(ShowSubscriptionLicense),
            typeof(bool),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(false));

        /// <summary>
        /// The "SmaExpiration" dependency property.
        /// </summary>
        public static readonly DependencyProperty SmaExpirationProperty = DependencyProperty.Register(
            nameof(SmaExpiration),
            typeof(DateTime),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(DateTime.MinValue, OnPropertySmaExpirationChanged));

        /// <summary>
        /// The "SmaExpirationStatusValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty SmaExpirationStatusValueProperty = DependencyProperty.Register(
            nameof(SmaExpirationStatusValue),
            typeof(ExpirationStatus),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(ExpirationStatus.Active));

        /// <summary>
        /// The "SmaExpirationValid" dependency property.
        /// </summary>
        public static readonly DependencyProperty SmaExpirationValidProperty = DependencyProperty.Register(
            nameof(SmaExpirationValid),
            typeof(bool),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(true));
        /// <summary>
        /// The "SmaExpirationValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty SmaExpirationValueProperty = DependencyProperty.Register(
            nameof(SmaExpirationValue),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The "SmaNumber" dependency property.
        /// </summary>
        public static readonly DependencyProperty SmaNumberProperty = DependencyProperty.Register(
            nameof(SmaNumber),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The "SmaType" dependency property.
        /// </summary>
        public static readonly DependencyProperty SmaTypeProperty = DependencyProperty.Register(
            nameof(SmaType),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The "SubscriptionExpiration" dependency property.
        /// </summary>
        public static readonly DependencyProperty SubscriptionExpirationProperty = DependencyProperty.Register(
            nameof(SubscriptionExpiration),
            typeof(ExpirationStatus),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(ExpirationStatus.NotApplicable));

        /// <summary>
        /// The "SubscriptionExpirationValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty SubscriptionExpirationValueProperty = DependencyProperty.Register(
            nameof(SubscriptionExpirationValue),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The "SubscriptionIsExpired" dependency property.
        /// </summary>
        public static readonly DependencyProperty SubscriptionIsExpiredProperty = DependencyProperty.Register(
            nameof(SubscriptionIsExpired),
            typeof(bool),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(false));

        /// <summary>
        /// The "SystemIdValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty SystemIdValueProperty = DependencyProperty.Register(
            nameof(SystemIdValue),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The "TechnicalSupportValue" dependency property.
        /// </summary>
        public static readonly DependencyProperty TechnicalSupportValueProperty = DependencyProperty.Register(
            nameof(TechnicalSupportValue),
            typeof(string),
            typeof(LicenseOverviewPagePresenter),
            new PropertyMetadata(string.Empty));
        #endregion

        #region Dependency properties changed events.

        /// <summary>
        /// Called when [property sma expiration changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnPropertySmaExpirationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as LicenseOverviewPagePresenter)?.OnSmaExpirationChanged();
        }
        #endregion

        /// <summary>
        /// Gets the license service.
        /// </summary>
        private ILicensingService m_licensingService;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOverviewPagePresenter"/> class.
        /// </summary>
        public LicenseOverviewPagePresenter()
        {
            Name = Sentinel.Resources.TLanguage.GetString(1133);
        }

        /// <summary>
        /// Gets or sets the company name.
        /// </summary>
        /// <value>
        /// The company name.
        /// </value>
        public string CompanyNameValue
        {
            get
            {
                return (string)GetValue(CompanyNameValueProperty);
            }

            set
            {
                SetValue(CompanyNameValueProperty, value);
            }
        }

        /// <summary>
        /// Gets the current plan.
        /// </summary>
        /// <value>
        /// The plan.
        /// </value>
        public LicensePlan CurrentPlan
        {
            get
            {
                return (LicensePlan)GetValue(CurrentPlanProperty);
            }

            set
            {
                SetValue(CurrentPlanProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the expiration status value.
        /// </summary>
        /// <value>
        /// The expiration status value.
        /// </value>
        public ExpirationStatus ExpirationStatusValue
        {
            get
            {
                return (ExpirationStatus)GetValue(ExpirationStatusValueProperty);
            }

            set
            {
                SetValue(ExpirationStatusValueProperty, value);
            }
        }

        /// <summary>
        /// Gets the license status style.
        /// </summary>
        /// <value>
        /// The license status style.
        /// </value>
        public LabelType LicenseStatusStyle
        {
            get
            {
                return (LabelType)GetValue(LicenseStatusStyleProperty);
            }

            set
            {
                SetValue(LicenseStatusStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the expiration value.
        /// </summary>
        /// <value>
        /// The expiration value.
        /// </value>
        public string ExpirationValue
        {
            get
            {
                return (string)GetValue(ExpirationValueProperty);
            }

            set
            {
                SetValue(ExpirationValueProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has sma.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has sma; otherwise, <c>false</c>.
        /// </value>
        public bool HasSma
        {
            get
            {
                return (bool)GetValue(HasSmaProperty);
            }

            set
            {
                SetValue(HasSmaProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is online sma.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is online sma; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnlineSma
        {
            get
            {
                return (bool)GetValue(IsOnlineSmaProperty);
            }

            set
            {
                SetValue(IsOnlineSmaProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the package.
        /// </summary>
        /// <value>
        /// The name of the package.
        /// </value>
        public string PackageNameValue
        {
            get
            {
                return (string)GetValue(PackageNameValueProperty);
            }

            set
            {
                SetValue(PackageNameValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the license status value.
        /// </summary>
        /// <value>
        /// The license status value.
        /// </value>
        public string LicenseStatusValue
        {
            get
            {
                return (string)GetValue(LicenseStatusValueProperty);
            }

            set
            {
                SetValue(LicenseStatusValueProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance should upgrade sma.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance should upgrade sma; otherwise, <c>false</c>.
        /// </value>
        public bool ShouldUpgradeSma
        {
            get
            {
                return (bool)GetValue(ShouldUpgradeSmaProperty);
            }

            set
            {
                SetValue(ShouldUpgradeSmaProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show subscription license].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show subscription license]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowSubscriptionLicense
        {
            get
            {
                return (bool)GetValue(ShowSubscriptionLicenseProperty);
            }

            set
            {
                SetValue(ShowSubscriptionLicenseProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the sma date of expiration.
        /// </summary>
        /// <value>
        /// The sma date of expiration.
        /// </value>
        public DateTime SmaExpiration
        {
            get
            {
                return (DateTime)GetValue(SmaExpirationProperty);
            }

            set
            {
                SetValue(SmaExpirationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the Sma expiration status value.
        /// </summary>
        /// <value>
        /// The Sma expiration status value.
        /// </value>
        public ExpirationStatus SmaExpirationStatusValue
        {
            get
            {
                return (ExpirationStatus)GetValue(SmaExpirationStatusValueProperty);
            }

            set
            {
                SetValue(SmaExpirationStatusValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [sma expiration valid].
        /// </summary>
        /// <value>
        /// <c>true</c> if [sma expiration valid]; otherwise, <c>false</c>.
        /// </value>
        public bool SmaExpirationValid
        {
            get
            {
                return (bool)GetValue(SmaExpirationValidProperty);
            }

            set
            {
                SetValue(SmaExpirationValidProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the sma expiration value.
        /// </summary>
        /// <value>
        /// The Sma expiration value.
        /// </value>
        public string SmaExpirationValue
        {
            get
            {
                return (string)GetValue(SmaExpirationValueProperty);
            }

            set
            {
                SetValue(SmaExpirationValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the sma number.
        /// </summary>
        /// <value>
        /// The sma number.
        /// </value>
        public string SmaNumber
        {
            get
            {
                return (string)GetValue(SmaNumberProperty);
            }

            set
            {
                SetValue(SmaNumberProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the sma type.
        /// </summary>
        /// <value>
        /// The sma type.
        /// </value>
        public string SmaType
        {
            get
            {
                return (string)GetValue(SmaTypeProperty);
            }

            set
            {
                SetValue(SmaTypeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the subscription expiration.
        /// </summary>
        /// <value>
        /// The subscription expiration.
        /// </value>
        public ExpirationStatus SubscriptionExpiration
        {
            get
            {
                return (ExpirationStatus)GetValue(SubscriptionExpirationProperty);
            }

            set
            {
                SetValue(SubscriptionExpirationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the subscription expiration value.
        /// </summary>
        /// <value>
        /// The subscription expiration value.
        /// </value>
        public string SubscriptionExpirationValue
        {
            get
            {
                return (string)GetValue(SubscriptionExpirationValueProperty);
            }

            set
            {
                SetValue(SubscriptionExpirationValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [subscription is expired].
        /// </summary>
        /// <value>
        /// <c>true</c> if [subscription is expired]; otherwise, <c>false</c>.
        /// </value>
        public bool SubscriptionIsExpired
        {
            get
            {
                return (bool)GetValue(SubscriptionIsExpiredProperty);
            }

            set
            {
                SetValue(SubscriptionIsExpiredProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the system id value.
        /// </summary>
        /// <value>
        /// The system id value.
        /// </value>
        public string SystemIdValue
        {
            get
            {
                return (string)GetValue(SystemIdValueProperty);
            }

            set
            {
                SetValue(SystemIdValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the technical support value.
        /// </summary>
        /// <value>
        /// The technical support value.
        /// </value>
        public string TechnicalSupportValue
        {
            get
            {
                return (string)GetValue(TechnicalSupportValueProperty);
            }

            set
            {
                SetValue(TechnicalSupportValueProperty, value);
            }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets the latest license status from server.
        /// </summary>
        public LicenseStatus LatestLicenseStatus { get; private set; }

        #region Private methods

        /// <summary>
        /// Called when [sma expiration changed].
        /// </summary>
        private void OnSmaExpirationChanged()
        {
            // All three derived values are recomputed from SmaExpiration each time it changes, so
            // the text, validity flag and status never drift apart.
            this.SmaExpirationValue = GetSmaExpirationDateDescription(this.SmaExpiration);
            // DateTime.MinValue has year 1, so an unset or default date counts as invalid; any
            // real date from year 2 onward counts as valid.
            this.SmaExpirationValid = this.SmaExpiration.Year > 1;
            this.SmaExpirationStatusValue = LicensePresentationHelper.GetExpirationStatus(this.SmaExpiration);

            // Workspace is cast to IApplicationAware without a check, so Initialize must have been
            // called with a workspace that implements it before SmaExpiration changes.
            if (((IApplicationAware)this.Workspace).ApplicationType != ApplicationType.Web)
            {
                this.ShouldUpgradeSma = false;
            }
            else
            {
                // Only the web application offers an upgrade, and only when the contract is about
                // to expire or has expired or was never enrolled.
                this.ShouldUpgradeSma = this.SmaExpirationStatusValue == ExpirationStatus.AboutToExpire ||
                                        this.SmaExpirationStatusValue == ExpirationStatus.ExpiredOrNotEnrolled;
            }
        }

        /// <summary>
        /// Recipient method of an asynchronous call to GetSystemSma.
        /// </summary>
        /// <param name="ar">The <see cref="IAsyncResult"/> parameter is an object that expresses the status of an asynchronous
        /// request. The status includes state information supplied when the
        /// request was made and a result once the request is completed.</param>
        private void OnGetSystemSmaCompleted(IAsyncResult ar)
        {
            // This runs on the thread that completed the asynchronous call, not the UI thread, so
            // dependency properties must not be touched here.
            ISma sma = this.m_licensingService.EndGetSystemSma(ar);
            if (sma == null)
            {
                return;
            }

            // A contract with no end date leaves the locally read expiration in place rather than
            // replacing it with a default.
            if (sma.EndDate == null)
            {
                return;
            }

            Action beginInvokeInternal = () =>
            {
                // Setting SmaExpiration triggers OnSmaExpirationChanged, which recomputes the
                // description, validity and upgrade flag from the online date.
                this.SmaExpiration = sma.EndDate.GetValueOrDefault();
                this.IsOnlineSma = true;
            };

            // Dependency properties belong to the dispatcher thread, so the update is marshalled
            // there.
            this.Dispatcher.BeginInvoke(beginInvokeInternal);
        }

        /// <summary>
        /// Gets the license status and update state.
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        /// <returns></returns>
        private async Task GetLicenseStatusAndUpdateState(ITLicenseInfo licenseInfo)
        {
            // This await may resume off the UI thread, so LatestLicenseStatus is read again inside
            // the dispatched delegate.
            LatestLicenseStatus = await Workspace.Proxy.LicenseManager.GetLicenseStatus(licenseInfo);

            if (LatestLicenseStatus != null)
            {
                TaskEx.FireAndForget(Dispatcher.SafeInvokeAsync(() =>
                {
                    // The property is checked again because another update may have replaced it
                    // before the dispatched delegate runs.
                    if (LatestLicenseStatus != null)
                    {
                        // An empty response keeps the previous status text instead of clearing it.
                        if (!string.IsNullOrEmpty(LatestLicenseStatus.StatusResponse))
                        {
                            LicenseStatusValue = LatestLicenseStatus.StatusResponse;
                        }

                        switch (LatestLicenseStatus.LicenseValidity)
                        {
                            // States that need user action show as alerts, the grace period shows
                            // as a warning, and any other validity shows as normal.
                            case LicenseValidity.InternetActivationNeeded:
                            case LicenseValidity.AssistedRevocationNeeded:
                                LicenseStatusStyle = LabelType.Alert;
                                break;

                            case LicenseValidity.GracePeriod:
                                LicenseStatusStyle = LabelType.Warning;
                                break;

                            default:
                                LicenseStatusStyle = LabelType.Normal;
                                break;
                        }
                    }
                    else
                    {
                        LicenseStatusValue = string.Empty;
                    }
                }));
            }
        }
        #endregion
        /// <summary>
        /// Gets the expiration date description.
        /// </summary>
        /// <param name="dateExpiration">The date expiration.</param>
        /// <returns></returns>
        private static string GetExpirationDateDescription(DateTime dateExpiration)
        {
            string expirationDateDescription;

            // MaxValue and MinValue are sentinels with their own localized text; only real dates
            // are converted to local time and formatted.
            if (dateExpiration.Equals(DateTime.MaxValue))
            {
                expirationDateDescription = Sentinel.Resources.TLanguage.GetString(1436);
            }
            else if (dateExpiration.Equals(DateTime.MinValue))
            {
                expirationDateDescription = Sentinel.Resources.TLanguage.GetString(4653);
            }
            else
            {
                // The caller marks the date as UTC, so ToLocalTime shifts it to the user's zone;
                // for example 2025-03-01 00:00 UTC shows as the previous day west of UTC.
                expirationDateDescription = dateExpiration.ToLocalTime().ToShortDateString();
            }

            return expirationDateDescription;
        }

        /// <summary>
        /// Gets the sma expiration date description.
        /// </summary>
        /// <param name="dateExpiration">The date expiration.</param>
        /// <returns></returns>
        private static string GetSmaExpirationDateDescription(DateTime dateExpiration)
        {
            string dateExpirationDescription;

            // MinValue is handled here as well as in GetExpirationDateDescription, so an unset
            // contract date always gets the same not-set text.
            if (dateExpiration.Equals(DateTime.MinValue))
            {
                dateExpirationDescription = Sentinel.Resources.TLanguage.GetString(4653);
            }
            else
            {
                dateExpirationDescription = GetExpirationDateDescription(dateExpiration);
            }

            return dateExpirationDescription;
        }

        /// <summary>
        /// Gets the subscription expiration date description.
        /// </summary>
        /// <param name="dateExpiration">The date expiration.</param>
        /// <returns></returns>
        private static string GetSubscriptionExpirationDateDescription(DateTime dateExpiration)
        {
            string expirationDateDescription;

            // Any date in year 9999, not only the exact MaxValue, is shown as the unlimited text,
            // so a far-future date near the end of the range still reads as unlimited.
            if (dateExpiration.Equals(DateTime.MaxValue) ||
                dateExpiration.Year == 9999)
            {
                expirationDateDescription = Sentinel.Resources.TLanguage.GetString(1436);
            }
            else
            {
                // This date is built with Local kind and is formatted as it stands, with no
                // time-zone shift.
                expirationDateDescription = dateExpiration.ToShortDateString();
            }

            return expirationDateDescription;
        }

        /// <summary>
        /// Updates the subscription license information.
        /// </summary>
        /// <param name="additionalInformation">The additional information.</param>
        private void UpdateSubscriptionLicenseInformation(string additionalInformation)
        {
            // The subscription fields are reset first so that a license without subscription data
            // hides any values left from an earlier license.
            this.ShowSubscriptionLicense = false;
            this.SubscriptionIsExpired = false;
            this.SubscriptionExpiration = ExpirationStatus.NotApplicable;

            if (string.IsNullOrWhiteSpace(additionalInformation))
            {
                return;
            }

            XmlSubscriptionInformation subscriptionInfo = XmlSubscriptionInformation.Deserialize(additionalInformation);

            // CurrentPlan changes only for a valid subscription; otherwise it keeps its previous
            // value.
            if (subscriptionInfo != null && subscriptionInfo.IsSubscriptionValid())
            {
                this.CurrentPlan = subscriptionInfo.GetPlan();

                // The ticks are kept and only the kind is set to Local, so the stored value is
                // read as local time and not converted.
                DateTime expirationDate = new DateTime(subscriptionInfo.GetExpirationDate().Ticks, DateTimeKind.Local);

                DateTime now = DateTime.Now;

                int days = (expirationDate - now).Days;

                // TimeSpan.Days truncates toward zero, so 0 days can mean up to a day either side;
                // the date comparison settles it. For example, expiring 10 hours ago gives 0 days
                // but is already past, so it counts as expired.
                if (days <= 0 && expirationDate < now)
                {
                    this.SubscriptionIsExpired = true;
                    this.SubscriptionExpiration = ExpirationStatus.ExpiredOrNotEnrolled;
                }

                this.SubscriptionExpirationValue = GetSubscriptionExpirationDateDescription(expirationDate);

                this.ShowSubscriptionLicense = true;
            }
        }

        /// <summary>
        /// Called when [license updated].
        /// </summary>
        /// <param name="licenseInfo">The license information.</param>
        public override void UpdateLicense(ITLicenseInfo licenseInfo)
        {
            // A null license leaves every shown value unchanged.
            if (licenseInfo == null)
            {
                return;
            }

            // The status request is not awaited, so it runs alongside the rest of this method and
            // its results arrive later on the dispatcher.
            if (PlatformFeatureFlags.LicenseFlags.Instance.GracePeriod)
            {
                TaskEx.FireAndForget(GetLicenseStatusAndUpdateState(licenseInfo));
            }

            this.SystemIdValue = licenseInfo.szSystemID;

            this.CompanyNameValue = licenseInfo.szCompany;

            this.TechnicalSupportValue = licenseInfo.szTechnicalSupport;

            this.PackageNameValue = licenseInfo.szPackageName;

            this.SmaNumber = licenseInfo.szSmaNumber;

            this.SmaType = licenseInfo.szSmaType;

            this.UpdateSubscriptionLicenseInformation(licenseInfo.AdditionalInformation);

            // The license finish date is read as UTC ticks without converting, so the description
            // later shifts it to local time.
            DateTime expirationDate = new DateTime(licenseInfo.dateFinish.Ticks, DateTimeKind.Utc);
            this.ExpirationValue = GetExpirationDateDescription(expirationDate);
            this.ExpirationStatusValue = LicensePresentationHelper.GetExpirationStatus(expirationDate);

            // IsOnlineSma is cleared before the locally stored date is applied; the online lookup
            // sets it again only if it returns a contract with an end date.
            this.IsOnlineSma = false;
            // Setting this raises OnSmaExpirationChanged, which needs Workspace, so Initialize
            // must have run before any update.
            this.SmaExpiration = new DateTime(licenseInfo.smaExpirationDate.Ticks, DateTimeKind.Utc);
            // A contract dated before 2000 is treated as absent, which also covers the MinValue
            // default.
            this.HasSma = licenseInfo.smaExpirationDate.Year >= 2000;
            if (((IApplicationAware)this.Workspace).ApplicationType == ApplicationType.Web ||
                ((IApplicationAware)this.Workspace).ApplicationType == ApplicationType.Setup)
            {
                // The licensing service is only queried for the web and setup applications; if it
                // is not registered, the online lookup is skipped.
                this.m_licensingService = ((Lantedor.Workspace.IWorkspace)this.Workspace).Services.Get<ILicensingService>();
                this.m_licensingService?.BeginGetSystemSma(licenseInfo, this.OnGetSystemSmaCompleted, null);
            }
        }

        #region IEpsilonPlugin methods

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            this.Workspace = workspace;
        }
        #endregion
    }
}
