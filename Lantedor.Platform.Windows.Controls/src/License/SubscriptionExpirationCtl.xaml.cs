/*
 * Tracks subscription expiry for administrator users and exposes the results as bindable
 * properties. Initialize takes the workspace's proxy, sets up a one-minute timer, reads
 * ShowNotifications from the licensing configuration and subscribes to the proxy's log-on and
 * log-off events. On log-on the timer starts for administrators and expiry is checked at once.
 * Each tick checks again. Log-off clears the flags and stops the timer. UpdateExpirationInfo reads
 * the license from the system configuration, and Refresh parses its additional information into
 * the days-left and expired properties. Dispose detaches from the proxy events.
 */
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Configuration;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WorkspaceInitializedEventArgs = Lantedor.Workspace.InitializedEventArgs;
using IDatastoreProxy = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy;
using LicensingSection = Lantedor.Synergis.Configuration.Sections.LicensingSection;

namespace Lantedor.Platform.Windows.Controls.License
{
	/// <summary>
	/// Interaction logic for SubscriptionExpirationCtl.xaml
	/// </summary>
	public partial class SubscriptionExpirationCtl : UserControl, IDisposable
	{
		/// <summary>
		/// Null until Initialize. SubscribeProxy and UnsubscribeProxy check it for null, but
		/// UpdateExpirationInfo requires it to be set.
		/// </summary>
		private IDatastoreProxy m_proxy;
		private IWorkspace m_workspace;

		/// <summary>
		/// Created with the control; its Interval and Tick handler are set in Initialize. A
		/// DispatcherTimer ticks on the dispatcher thread, so the tick handler can set dependency
		/// properties directly.
		/// </summary>
		private readonly DispatcherTimer m_subscriptionExpirationTimer = new DispatcherTimer();

		private ITLicenseInfo m_license;
		/// <summary>
		/// While true, both UpdateExpirationInfo and Refresh return without doing anything.
		/// OnProxyLoggedOff resets it to false.
		/// </summary>
		private bool m_isSubscriptionCheckDismiss;

		#region dependency property

		public static readonly DependencyProperty IsSubscriptionAboutToExpireProperty = DependencyProperty.Register
		(
			nameof(IsSubscriptionAboutToExpire),
			typeof(bool),
			typeof(SubscriptionExpirationCtl)
		);

		public static readonly DependencyProperty IsSubscriptionExpiredProperty = DependencyProperty.Register
		(
			nameof(IsSubscriptionExpired),
			typeof(bool),
			typeof(SubscriptionExpirationCtl)
		);

		public static readonly DependencyProperty NumberOfDaysBeforeSubscriptionExpirationProperty = DependencyProperty.Register
		(
			nameof(NumberOfDaysBeforeSubscriptionExpiration),
			typeof(int),
			typeof(SubscriptionExpirationCtl)
		);

		/// <summary>
		/// The metadata default is true. The constructor sets it to true as well, and Initialize
		/// may override it from configuration.
		/// </summary>
		public static readonly DependencyProperty ShowNotificationsProperty = DependencyProperty.Register
		(
			nameof(ShowNotifications),
			typeof(bool),
			typeof(SubscriptionExpirationCtl),
			new PropertyMetadata(true)
		);

		#endregion

		public bool IsSubscriptionAboutToExpire
		{
			get => (bool)GetValue(IsSubscriptionAboutToExpireProperty);
			set => SetValue(IsSubscriptionAboutToExpireProperty, value);
		}

		public bool IsSubscriptionExpired
		{
			get => (bool)GetValue(IsSubscriptionExpiredProperty);
			set => SetValue(IsSubscriptionExpiredProperty, value);
		}

		public int NumberOfDaysBeforeSubscriptionExpiration
		{
			get => (int)GetValue(NumberOfDaysBeforeSubscriptionExpirationProperty);
			set => SetValue(NumberOfDaysBeforeSubscriptionExpirationProperty, value);
		}

		public int SubscriptionExpirationThreshold
		{
			get;
			private set;
		}

		public bool ShowNotifications
		{
			get => (bool)GetValue(ShowNotificationsProperty);
			private set => SetValue(ShowNotificationsProperty, value);
		}

		public SubscriptionExpirationCtl()
		{
			InitializeComponent();

			this.SubscriptionExpirationThreshold = 30;
			this.ShowNotifications = true;
		}

		/// <summary>
		/// Removes the proxy handlers, so the proxy's events no longer reference this control.
		/// </summary>
		public void Dispose()
		{
			this.UnsubscribeProxy();
		}

		#region Event handler

		//-----------------------------------------------
		/// <summary>
		/// Called when the user clicks the message 'Subscription about to expire' to see the details
		/// </summary>
		private void OnButtonSubscriptionAboutToExpireClick(object sender, RoutedEventArgs e)
		{
			this.OpenLicensePage();
		}

		//-----------------------------------------------
		/// <summary>
		/// Called when the user clicks the message 'Subscription is expired' to see the details
		/// </summary>
		private void OnButtonSubscriptionExpiredClick(object sender, RoutedEventArgs e)
		{
			this.OpenLicensePage();
		}

		//-----------------------------------------------
		/// <summary>
		/// Called when the timer is elapsed to update the label
		/// </summary>
		private void OnSubscriptionExpirationTimerTick(object sender, EventArgs e)
		{
			this.UpdateExpirationInfo();
		}

		//-----------------------------------------------
		/// <summary>
		/// Called when Proxy is logged off
		/// </summary>
		private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
		{
			// The flags are cleared and the timer stopped before the update. UpdateExpirationInfo
			// only refreshes while the proxy reports a logged-on administrator, so the cleared
			// flags stay unless that is still the case.
			this.m_isSubscriptionCheckDismiss = false;
			this.IsSubscriptionExpired = false;
			this.IsSubscriptionAboutToExpire = false;
			StopSubscriptionExpirationTimer();

			this.UpdateExpirationInfo();
		}

		//-----------------------------------------------
		/// <summary>
		/// Called when Proxy is logged on. Start the timer 
		/// </summary>
		private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
		{
			// Starts the polling first, then updates at once so the values are current without
			// waiting a full minute for the first tick.
			this.StartOrStopSubscriptionExpirationTimer();
			this.UpdateExpirationInfo();
		}

		//-----------------------------------------------
		/// <summary>
		/// Called when the workspace is initialized
		/// </summary>
		private void OnWorkspaceInitialized(object sender, WorkspaceInitializedEventArgs e)
		{

		}

		#endregion

		#region Public function

		//-----------------------------------------------
		/// <summary>
		/// Initializes the page.
		/// </summary>
		/// <param name="workspace">The workspace.</param>
		public void Initialize(IWorkspace workspace)
		{
			this.m_workspace = workspace;
			this.m_proxy = workspace.Proxy;

			this.m_subscriptionExpirationTimer.Interval = TimeSpan.FromMinutes(1);
			// Every call to Initialize adds another Tick handler here and another pair of proxy
			// handlers in SubscribeProxy.
			this.m_subscriptionExpirationTimer.Tick += this.OnSubscriptionExpirationTimerTick;

			// When no licensing section exists, ShowNotifications keeps its value of true.
			LicensingSection configSection = ConfigTool.Settings.Licensing;
			if (configSection != null)
			{
				this.ShowNotifications = configSection.ShowNotifications;
			}

			// If the workspace is not initialized yet, the handler waits for its Initialized
			// event. Otherwise the handler is invoked directly, with null event arguments.
			if (!this.m_workspace.IsInitialized)
			{
				this.m_workspace.Initialized += this.OnWorkspaceInitialized;
			}
			else
			{
				this.OnWorkspaceInitialized(this, null);
			}

			// Subscribed last, after the timer and the notification setting are configured.
			this.SubscribeProxy();
		}

		#endregion

		#region private function

		//-----------------------------------------------
		/// <summary>
		/// Opens the about page
		/// </summary>
		private void OpenLicensePage()
		{
			if (this.m_workspace != null)
			{
				// Shows the license details by running the workspace's DisplayAbout command.
				// Nothing happens before Initialize has set a workspace.
				this.m_workspace.CommandManager.ExecuteCommand(WorkspaceCommands.DisplayAbout);
			}
		}

		//-----------------------------------------------
		/// <summary>
		/// Refreshes the display information of the license I.D.
		/// </summary>
		/// <param name="additionalInformation">The license additional information.</param>
		private void Refresh(string additionalInformation)
		{
			if (!this.m_isSubscriptionCheckDismiss)
			{
				bool isSubscriptionAboutToExpire = false;
				bool isSubscriptionExpired = false;
				// Defaults to the current value. When the additional information is empty or does
				// not yield a valid subscription, the day count stays as it was while both flags
				// are reset to false.
				int daysBeforeExpiration = this.NumberOfDaysBeforeSubscriptionExpiration;
				DateTime today = DateTime.Now;
				if (!String.IsNullOrWhiteSpace(additionalInformation))
				{
					var subscriptionInfo = XmlSubscriptionInformation.Deserialize(additionalInformation);
					if (subscriptionInfo != null && subscriptionInfo.IsSubscriptionValid())
					{
						// The expiration ticks are relabelled as Local without conversion, so they
						// are compared as is against DateTime.Now.
						var expirationDateTime = new DateTime(subscriptionInfo.GetExpirationDate().Ticks, DateTimeKind.Local);
						// TimeSpan.Days truncates toward zero. An expiration 2.7 days ahead gives
						// 2, and one 12 hours ahead or 12 hours past both give 0.
						daysBeforeExpiration = (expirationDateTime - today).Days;
						if (daysBeforeExpiration <= 0)
						{
							// When Days is 0 it can mean either side of now, so only a date
							// actually before now marks the subscription as expired. Twelve hours
							// ahead is not expired; twelve hours past is.
							if (expirationDateTime < today)
							{
								isSubscriptionExpired = true;
							}
						}
					}
				}
				// All three properties are written together, so bindings see one consistent state
				// after each refresh.
				this.IsSubscriptionAboutToExpire = isSubscriptionAboutToExpire;
				this.IsSubscriptionExpired = isSubscriptionExpired;
				this.NumberOfDaysBeforeSubscriptionExpiration = daysBeforeExpiration;
			}
		}

		//-----------------------------------------------
		/// <summary>
		/// Starts the subscription expiration timer
		/// </summary>
		private void StartSubscriptionExpirationTimer()
		{
			this.m_subscriptionExpirationTimer.Start();
		}

		//-----------------------------------------------
		/// <summary>
		/// Starts the subscription expiration timer when the user is an administrator
		/// </summary>
		private void StartOrStopSubscriptionExpirationTimer()
		{
			// With no proxy or a non-administrator user, the timer is left in whatever state it is
			// already in.
			if (this.m_proxy != null && this.m_proxy.IsAdministrator)
			{
				this.StartSubscriptionExpirationTimer();
			}
		}

		//-----------------------------------------------
		/// <summary>
		/// Stops the subscription expiration timer
		/// </summary>
		private void StopSubscriptionExpirationTimer()
		{
			this.m_subscriptionExpirationTimer.Stop();
		}

		//-----------------------------------------------
		/// <summary>
		/// Subscribes to the proxy events
		/// </summary>
		private void SubscribeProxy()
		{
			if (this.m_proxy != null)
			{
				this.m_proxy.LoggedOn += this.OnProxyLoggedOn;
				this.m_proxy.LoggedOff += this.OnProxyLoggedOff;
			}
		}

		//-----------------------------------------------
		/// <summary>
		/// Unsubscribes to the proxy events
		/// </summary>
		private void UnsubscribeProxy()
		{
			if (this.m_proxy != null)
			{
				this.m_proxy.LoggedOn -= this.OnProxyLoggedOn;
				this.m_proxy.LoggedOff -= this.OnProxyLoggedOff;
			}
		}

		//-----------------------------------------------
		/// <summary>
		/// Updates the subscription expiration information
		/// </summary>
		private void UpdateExpirationInfo()
		{
			if (!this.m_isSubscriptionCheckDismiss)
			{
				// Only a logged-on administrator gets a refresh; otherwise the properties keep
				// their last values.
				if (this.m_proxy.Login.IsLoggedOn && this.m_proxy.IsAdministrator)
				{
					IBOSystemConfiguration systemConfig = this.m_proxy.EntityManager.SystemConfiguration;
					if (systemConfig != null)
					{
						// The license is stored in m_license each time, and its additional
						// information is passed to Refresh only when a license is present.
						this.m_license = systemConfig.License;
						if (this.m_license != null)
						{
							this.Refresh(m_license.AdditionalInformation);
						}
					}
				}
			}
		}
		#endregion
	}
}
