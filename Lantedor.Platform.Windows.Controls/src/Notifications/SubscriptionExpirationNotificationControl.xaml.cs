/*
 * Shows the subscription expiration state to administrators, read from the license's additional
 * information in the system configuration. Initialize takes the proxy from the workspace, sets up
 * a one-minute timer, reads ShowNotifications from the licensing settings and hooks the proxy's
 * logon and logoff events. On logon the timer starts for administrators. Each tick, like the logon
 * itself, runs UpdateExpirationInfo, which hands the license text to Refresh. Refresh parses that
 * text and sets IsSubscriptionExpired and NumberOfDaysBeforeSubscriptionExpiration. Logoff clears
 * the state and stops the timer, and both buttons open the about page through a workspace command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Configuration.ApplicationSettings;

namespace Lantedor.Platform.Windows.Controls.Notifications
{
	/// <summary>
	/// Interaction logic for SubscriptionExpirationNotificationControl.xaml
	/// </summary>
	public partial class SubscriptionExpirationNotificationControl : UserControl, IDisposable
	{
		#region static
		/// <summary>
		/// Determines whether the subscription is about to expire.
		/// </summary>
		public static readonly DependencyProperty IsSubscriptionAboutToExpireProperty =
			DependencyProperty.Register(nameof(IsSubscriptionAboutToExpire), typeof(bool), typeof(SubscriptionExpirationNotificationControl));

		/// <summary>
		/// Determines whether the subscription has expired.
		/// </summary>
		public static readonly DependencyProperty IsSubscriptionExpiredProperty =
			DependencyProperty.Register(nameof(IsSubscriptionExpired), typeof(bool), typeof(SubscriptionExpirationNotificationControl));

		/// <summary>
		/// Specifies the number of days before the subscription expires.
		/// </summary>
		public static readonly DependencyProperty NumberOfDaysBeforeSubscriptionExpirationProperty =
			DependencyProperty.Register(nameof(NumberOfDaysBeforeSubscriptionExpiration), typeof(int), typeof(SubscriptionExpirationNotificationControl));

		/// <summary>
		/// Specifies whether to show the notifications about the expiration of the subscription.
		/// </summary>
		public static readonly DependencyProperty ShowNotificationsProperty =
			DependencyProperty.Register(nameof(ShowNotifications), typeof(bool), typeof(SubscriptionExpirationNotificationControl),
				new PropertyMetadata(true));
		#endregion

		/// <summary>
		/// Whether the subscription is about to expire.
		/// </summary>
		public bool IsSubscriptionAboutToExpire
		{
			get => (bool)GetValue(IsSubscriptionAboutToExpireProperty);
			set => SetValue(IsSubscriptionAboutToExpireProperty, value);
		}

		/// <summary>
		/// Whether the subscription has expired.
		/// </summary>
		public bool IsSubscriptionExpired
		{
			get => (bool)GetValue(IsSubscriptionExpiredProperty);
			set => SetValue(IsSubscriptionExpiredProperty, value);
		}

		/// <summary>
		/// The number of days before the subscription expires.
		/// </summary>
		public int NumberOfDaysBeforeSubscriptionExpiration
		{
			get => (int)GetValue(NumberOfDaysBeforeSubscriptionExpirationProperty);
			set => SetValue(NumberOfDaysBeforeSubscriptionExpirationProperty, value);
		}

		/// <summary>
		/// The lookout period when to show the notifications.
		/// </summary>
		public int SubscriptionExpirationThreshold { get; private set; }

		/// <summary>
		/// Whether to show the notifications about the expiration of the subscription.
		/// </summary>
		public bool ShowNotifications
		{
			get => (bool)GetValue(ShowNotificationsProperty);
			private set => SetValue(ShowNotificationsProperty, value);
		}

		/// <summary>
		/// Its interval and Tick handler are set in Initialize; it is started only by an
		/// administrator's logon and stopped at logoff.
		/// </summary>
		private readonly DispatcherTimer m_subscriptionExpirationTimer = new DispatcherTimer();
		private IDatastoreProxy m_proxy;
		private IWorkspace m_workspace;
		private ITLicenseInfo m_license;
		/// <summary>
		/// While true, UpdateExpirationInfo and Refresh leave the shown state untouched; logoff
		/// clears it.
		/// </summary>
		private bool m_isSubscriptionCheckDismiss;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SubscriptionExpirationNotificationControl"/> class.
		/// </summary>
		public SubscriptionExpirationNotificationControl()
		{
			InitializeComponent();

			SubscriptionExpirationThreshold = 30;

			ShowNotifications = true;
		}

		#region IDisposable
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			UnsubscribeProxy();
		}
		#endregion

		#region Private Event Handler Methods
		private void OnButtonSubscriptionAboutToExpireClick(object sender, RoutedEventArgs e)
		{
			OpenLicensePage();
		}

		private void OnButtonSubscriptionExpiredClick(object sender, RoutedEventArgs e)
		{
			OpenLicensePage();
		}

		private void OnSubscriptionExpirationTimerTick(object sender, EventArgs e)
		{
			UpdateExpirationInfo();
		}

		private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
		{
			// Dismissal and both flags are reset first, so the state stays cleared unless the
			// following UpdateExpirationInfo call still finds a logged-on administrator.
			m_isSubscriptionCheckDismiss = false;

			IsSubscriptionExpired = false;
			IsSubscriptionAboutToExpire = false;

			StopSubscriptionExpirationTimer();

			UpdateExpirationInfo();
		}

		private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
		{
			// The timer starts only for administrators, which matches the administrator check in
			// UpdateExpirationInfo.
			StartOrStopSubscriptionExpirationTimer();

			UpdateExpirationInfo();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Initialize method
		/// </summary>
		/// <param name="workspace">The workspace instance.</param>
		public void Initialize(IWorkspace workspace)
		{
			m_workspace = workspace;

			// workspace must be non-null here. Its proxy may be null, in which case no events are
			// hooked.
			m_proxy = workspace.Proxy;

			m_subscriptionExpirationTimer.Interval = TimeSpan.FromMinutes(1);
			m_subscriptionExpirationTimer.Tick += OnSubscriptionExpirationTimerTick;

			var licensingSection = ConfigTool.Settings.Licensing;

			if (licensingSection != null)
			{
				// Without a licensing section, ShowNotifications keeps the true set in the
				// constructor.
				ShowNotifications = licensingSection.ShowNotifications;
			}

			SubscribeProxy();
		}

		private void OpenLicensePage()
		{
			// Does nothing until Initialize has stored a workspace.
			m_workspace?.CommandManager.ExecuteCommand(WorkspaceCommands.DisplayAbout);
		}

		private void Refresh(string additionalInformation)
		{
			if (!m_isSubscriptionCheckDismiss)
			{
				var isSubscriptionAboutToExpire = false;
				var isSubscriptionExpired = false;
				// Starts from the current value. When the subscription text is empty, deserializes
				// to null or fails IsSubscriptionValid, the day count stays as it was and both
				// flags become false.
				var numberOfDaysBeforeSubscriptionExpiration = NumberOfDaysBeforeSubscriptionExpiration;

				if (!string.IsNullOrWhiteSpace(additionalInformation))
				{
					var subscriptionInformation = XmlSubscriptionInformation.Deserialize(additionalInformation);

					if (subscriptionInformation != null && subscriptionInformation.IsSubscriptionValid())
					{
						DateTime expirationDate = subscriptionInformation.GetExpirationDate();
						DateTime now = DateTime.Now;

						// TimeSpan.Days truncates toward zero: 36 hours left gives 1, and 12 hours
						// past expiration gives 0.
						numberOfDaysBeforeSubscriptionExpiration = (expirationDate - now).Days;

						// The date test splits the two zero-day cases. Expiring later today keeps
						// the flag false, and expired earlier today sets it. Example: expiration
						// 12 hours ago gives Days 0 and expirationDate < now, so the subscription
						// is expired.
						if (numberOfDaysBeforeSubscriptionExpiration <= 0 && expirationDate < now)
						{
							isSubscriptionExpired = true;
						}

					}
				}

				IsSubscriptionAboutToExpire = isSubscriptionAboutToExpire;
				IsSubscriptionExpired = isSubscriptionExpired;
				NumberOfDaysBeforeSubscriptionExpiration = numberOfDaysBeforeSubscriptionExpiration;
			}
		}
		#endregion

		#region Private Methods
		private void StartSubscriptionExpirationTimer()
		{
			m_subscriptionExpirationTimer.Start();
		}

		private void StartOrStopSubscriptionExpirationTimer()
		{
			if (m_proxy?.IsAdministrator == true)
			{
				StartSubscriptionExpirationTimer();
			}
		}

		private void StopSubscriptionExpirationTimer()
		{
			m_subscriptionExpirationTimer.Stop();
		}

		/// <summary>
		/// Subscribe to the necessary events.
		/// </summary>
		private void SubscribeProxy()
		{
			if (m_proxy != null)
			{
				m_proxy.LoggedOn += OnProxyLoggedOn;
				m_proxy.LoggedOff += OnProxyLoggedOff;
			}
		}

		/// <summary>
		/// Unsubscribe to the events.
		/// </summary>
		private void UnsubscribeProxy()
		{
			if (m_proxy != null)
			{
				m_proxy.LoggedOn -= OnProxyLoggedOn;
				m_proxy.LoggedOff -= OnProxyLoggedOff;
			}
		}

		private void UpdateExpirationInfo()
		{
			// The administrator check matches the timer start, so non-administrators never get
			// expiration info. The stored license is re-read from the system configuration on
			// every call.
			if (!m_isSubscriptionCheckDismiss && m_proxy.IsLoggedOn && m_proxy.IsAdministrator)
			{
				var systemConfiguration = m_proxy.EntityManager.SystemConfiguration;

				if (systemConfiguration != null)
				{
					m_license = systemConfiguration.License;

					if (m_license != null)
					{
						Refresh(m_license.AdditionalInformation);
					}
				}
			}
		}
		#endregion
	}

}
