/*
 * Shows a banner for planned system maintenance, built from the Updates section of the system
 * configuration read through the workspace's datastore proxy. Initialize stores the proxy, hooks
 * its logon, logoff and entity-invalidation events and runs a forced Refresh. Refresh sets
 * HasMaintenance, Color, Message and IsDisplayed from the maintenance settings and the current
 * time. HasMaintenance drives a one-minute timer that keeps forcing refreshes while maintenance is
 * enabled, so the banner appears and disappears as the clock crosses the notification window and
 * the end time. A user's dismissal is kept in IsDismissed until the maintenance settings change,
 * and Dispose stops the timer and detaches from the proxy.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Drawing;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.XmlBusinessObjects.SystemConfig;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Windows.Controls.Notifications
{
	/// <summary>
	/// Interaction logic for PlannedMaintenanceNotificationCtl.xaml
	/// </summary>
	public partial class PlannedMaintenanceNotificationCtl : UserControl, IDisposable
	{
		#region static 
		public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(nameof(Color), typeof(Brush), typeof(PlannedMaintenanceNotificationCtl),
			new PropertyMetadata(Brushes.DodgerBlue));

		/// <summary>
		/// Its change callback starts or stops the refresh timer, so periodic refreshing runs only
		/// while the last applied Refresh found maintenance enabled.
		/// </summary>
		public static readonly DependencyProperty HasMaintenanceProperty = DependencyProperty.Register(nameof(HasMaintenance), typeof(bool), typeof(PlannedMaintenanceNotificationCtl),
			new PropertyMetadata(false, OnPropertyHasMaintenanceChanged));

		/// <summary>
		/// Set by Dismiss and cleared by Refresh when the maintenance settings differ from the
		/// cached ones; while it is true, Refresh keeps IsDisplayed false.
		/// </summary>
		public static readonly DependencyProperty IsDismissedProperty = DependencyProperty.Register(nameof(IsDismissed), typeof(bool), typeof(PlannedMaintenanceNotificationCtl),
			new PropertyMetadata(false));

		public static readonly DependencyProperty IsDisplayedProperty = DependencyProperty.Register(nameof(IsDisplayed), typeof(bool), typeof(PlannedMaintenanceNotificationCtl),
			new PropertyMetadata(false, OnPropertyIsDisplayedChanged));

		public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(PlannedMaintenanceNotificationCtl));
		#endregion

		/// <summary>
		/// Last maintenance settings seen by Refresh, used by HasChanges to decide whether an
		/// unforced refresh has anything to do and whether a dismissal must be reset. It is null
		/// until the first successful read, so that read always counts as a change.
		/// </summary>
		private MaintenanceConfigurationXml m_maintenanceConfiguration;

		private readonly DispatcherTimer m_timerRefresh;


		/// <summary>
		/// Initializes a new instance of the <see cref="PlannedMaintenanceNotificationCtl"/> class.
		/// </summary>
		public PlannedMaintenanceNotificationCtl()
		{
			InitializeComponent();

			// This DispatcherTimer constructor starts the timer at once, hence the Stop that
			// follows; OnHasMaintenanceChanged starts it again only when maintenance is enabled.
			// Ticks run on this control's dispatcher at background priority.
			m_timerRefresh = new DispatcherTimer(TimeSpan.FromMinutes(1), DispatcherPriority.Background, OnTimerRefreshTick, Dispatcher);
			m_timerRefresh.Stop();
		}

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			m_timerRefresh.Stop();
			// Detaching the tick handler drops the timer's reference to this control.
			m_timerRefresh.Tick -= OnTimerRefreshTick;

			UnsubscribeProxy();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets / sets the color of the notification message.
		/// </summary>
		public Brush Color
		{
			get => (Brush)GetValue(ColorProperty);
			set => SetValue(ColorProperty, value);
		}

		/// <summary>
		/// Gets / sets a bool that states if the system has planned a maintenance.
		/// </summary>
		public bool HasMaintenance
		{
			get => (bool)GetValue(HasMaintenanceProperty);
			set => SetValue(HasMaintenanceProperty, value);
		}

		/// <summary>
		/// Gets / sets a bool that indicates if the notification has been dismissed by the user.
		/// </summary>
		public bool IsDismissed
		{
			get => (bool)GetValue(IsDismissedProperty);
			set => SetValue(IsDismissedProperty, value);
		}

		/// <summary>
		/// Gets / sets a bool that indicated whether the notification should be displayed.
		/// </summary>
		public bool IsDisplayed
		{
			get => (bool)GetValue(IsDisplayedProperty);
			set => SetValue(IsDisplayedProperty, value);
		}

		/// <summary>
		/// Gets / sets the message of the notification.
		/// </summary>
		public string Message
		{
			get => (string)GetValue(MessageProperty);
			set => SetValue(MessageProperty, value);
		}
		#endregion

		#region Private Properties
		private IDatastoreProxy Proxy { get; set; }

		private IWorkspace Workspace { get; set; }
		#endregion

		#region Private Methods and Event handlers
		private static void OnPropertyHasMaintenanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as PlannedMaintenanceNotificationCtl)?.OnHasMaintenanceChanged();
		}

		private static void OnPropertyIsDisplayedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as PlannedMaintenanceNotificationCtl)?.OnIsDisplayedChanged();
		}

		private void OnTimerRefreshTick(object sender, EventArgs e)
		{
			Refresh(true);
		}

		private void OnNotificationClicked(object sender, RoutedEventArgs e)
		{
			Dismiss();
		}

		private void OnNotificationDismissClicked(object sender, RoutedEventArgs e)
		{
			Dismiss();
		}

		private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
		{
			// Only hides the banner; HasMaintenance and the timer stay as they are until the next
			// tick, whose forced Refresh clears HasMaintenance, and so stops the timer, if the
			// proxy then reports itself logged off.
			IsDisplayed = false;
		}

		private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
		{
			Refresh(true);
		}

		private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
		{
			// Refreshes only when some update marks the system configuration entity with the
			// Configuration flag. The refresh is not forced, so it returns early unless the
			// maintenance settings really differ, which keeps a dismissed banner hidden.
			bool found = false;

			foreach (var data in e.Updates)
			{
				if (data.EntityType == EntityType.SystemConfiguration && data.ValidFlag.HasFlag(ValidFlags.Configuration))
				{
					found = true;
					break;
				}
			}

			if (found)
			{
				Refresh(false);
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Initialize method
		/// </summary>
		/// <param name="workspace">The workspace instance.</param>
		public void Initialize(IWorkspace workspace)
		{
			Workspace = workspace;

			// A null workspace leaves Proxy null; the event hookup is then skipped and Refresh
			// ends with everything hidden.
			Proxy = workspace?.Proxy;

			SubscribeProxy();

			Refresh(true);
		}

		/// <summary>
		/// Refresh the notification
		/// </summary>
		/// <param name="force">force the refresh.</param>
		public void Refresh(bool force)
		{
			// Both stay false on every path that cannot read the settings (no proxy, not logged
			// on, empty Updates element), so the banner is hidden and the timer stopped in those
			// cases.
			bool hasMaintenance = false;
			bool notificationDisplayed = false;

			if (Proxy?.IsLoggedOn == true)
			{
				var xmlConfig = Proxy.EntityManager.SystemConfiguration?.GetSystemConfigElement(SystemConfigurationType.Updates, Guids.SystemConfiguration);
				if (!string.IsNullOrEmpty(xmlConfig))
				{
					var config = UpdatesConfigurationXml.Deserialize(xmlConfig);
					var maintenanceConfig = config.Maintenance ?? new MaintenanceConfigurationXml();

					var hasChanges = HasChanges(m_maintenanceConfiguration, maintenanceConfig);
					// An unforced refresh with unchanged settings returns here without touching
					// HasMaintenance or IsDisplayed, keeping what the last refresh decided.
					if (!force && !hasChanges)
						return;

					if (hasChanges)
					{
						// New settings mean a new announcement, so an earlier dismissal no longer
						// applies.
						IsDismissed = false;
					}

					m_maintenanceConfiguration = maintenanceConfig;

					hasMaintenance = m_maintenanceConfiguration?.IsEnabled == true;

					if (hasMaintenance)
					{
						// A missing start or end becomes DateTime.MinValue before the conversion
						// to local time.
						DateTime maintenanceStart = m_maintenanceConfiguration.MaintenanceStart.GetValueOrDefault().ToLocalTime();
						DateTime maintenanceEnd = m_maintenanceConfiguration.MaintenanceEnd.GetValueOrDefault().ToLocalTime();
						var window = TimeSpan.FromMinutes(m_maintenanceConfiguration.NotificationWindow);

						// set color
						var color = ((int)m_maintenanceConfiguration.NotificationColor).FromArgb();
						SolidColorBrush brush = new SolidColorBrush(color);
						// A frozen brush is read-only, so it can be shared and WPF need not track
						// changes to it.
						brush.Freeze();
						Color = brush;

						// set message
						DateTime localMaintenanceStart = maintenanceStart;
						DateTime localMaintenanceEnd = maintenanceEnd;
						string timezoneId = "";

						TimeZoneInfo timeZone = null;
						try
						{
							// An unknown, invalid or null zone id is swallowed and leaves timeZone
							// null, so times are shown in local time with no zone suffix.
							timeZone = TimeZoneInfo.FindSystemTimeZoneById(m_maintenanceConfiguration.TimeZoneId);
						}
						catch (Exception ex) when (ex is TimeZoneNotFoundException || ex is InvalidTimeZoneException || ex is ArgumentNullException)
						{
						}

						// ignore Timezone information if it cannot be retrieved
						if (timeZone != null)
						{
							timezoneId = " (" + timeZone.DisplayName + ")";

							// convert the local time to the timezone specified 
							localMaintenanceStart = TimeZoneInfo.ConvertTime(maintenanceStart, timeZone);
							// now is converted to the same zone below, so all the differences are
							// taken within one zone.
							localMaintenanceEnd = TimeZoneInfo.ConvertTime(maintenanceEnd, timeZone);
						}

						var message = m_maintenanceConfiguration.NotificationMessage;
						bool useUserMessage = !string.IsNullOrEmpty(message);

						DateTime now = timeZone != null ? TimeZoneInfo.ConvertTime(DateTime.Now, timeZone) : DateTime.Now;
						if (window <= TimeSpan.Zero) // if the notification window is empty, use one day by default
						{
							window = TimeSpan.FromDays(1);
						}

						// TimeSpan helpers
						var startDiff = now - localMaintenanceStart;
						var endDiff = localMaintenanceEnd - now;
						var duration = localMaintenanceEnd - localMaintenanceStart;
						// get display condition
						var inWindow = startDiff < TimeSpan.Zero && startDiff + window > TimeSpan.Zero;
						var inMaintenance = startDiff > TimeSpan.Zero && endDiff > TimeSpan.Zero;

						// After the end nothing is shown; Message keeps its previous text, but
						// IsDisplayed becomes false.
						if (now > localMaintenanceEnd)
						{
							notificationDisplayed = false;
						}
						else
						{
							// "g" is the current culture's short date pattern followed by its
							// short time pattern.
							String formattedStart = localMaintenanceStart.ToString("g");
							String formattedEnd = localMaintenanceEnd.ToString("g");
							String formattedDuration = TLanguage.FormatTimeSpan(duration, int.MaxValue, true);

							// Using fixed Date/Time if the user's is empty
							if (!useUserMessage)
							{
								if (inWindow)
								{
									var defaultMessageWindow = TLanguage.GetString(18542);
									// The window format gets start, end and the zone suffix as
									// arguments 0, 1 and 2; the in-maintenance format below gets
									// only the end and the suffix.
									message = string.Format(defaultMessageWindow, formattedStart, formattedEnd, timezoneId);
								}
								else if (inMaintenance)
								{
									var defaultMessageInMaintenance = TLanguage.GetString(18543);
									message = string.Format(defaultMessageInMaintenance, formattedEnd, timezoneId);
								}
								else
								{
									message = null;
									notificationDisplayed = false;
								}
							}
							// Replacing tags in the user message
							else if (inWindow || inMaintenance)
							{
								// replace {StartTime}, {EndTime} and {Duration}
								message = Regex.Replace(message, "{StartTime}", formattedStart, RegexOptions.IgnoreCase);
								message = Regex.Replace(message, "{EndTime}", formattedEnd, RegexOptions.IgnoreCase);
								message = Regex.Replace(message, "{Duration}", formattedDuration, RegexOptions.IgnoreCase);
								message = Regex.Replace(message, "{Timezone}", timeZone?.DisplayName ?? TimeZoneInfo.Local.DisplayName, RegexOptions.IgnoreCase);
								message = Regex.Replace(message, "{LocalTimezone}", TimeZoneInfo.Local.DisplayName, RegexOptions.IgnoreCase);
							}
							else
							{
								message = null; // Not in window, reset the message
								notificationDisplayed = false;
							}

							// An empty result leaves Message unchanged and the banner hidden.
							if (!string.IsNullOrEmpty(message))
							{
								Message = message;
								notificationDisplayed = true;
							}
						}
					}
				}
			}

			HasMaintenance = hasMaintenance;
			// A dismissed banner stays hidden even when the time rules would show it.
			IsDisplayed = notificationDisplayed && !IsDismissed;
		}

		private void Dismiss()
		{
			// Both the banner click and its dismiss button end here; the dismissal lasts until
			// Refresh sees changed settings.
			IsDismissed = true;

			IsDisplayed = false;
		}
		#endregion

		#region Private Methods

		private bool HasChanges(MaintenanceConfigurationXml oldConfig, MaintenanceConfigurationXml newConfig)
		{
			// A null side counts as a change, so the first read resets IsDismissed and updates the
			// banner.
			if (oldConfig == null || newConfig == null) return true;

			if (oldConfig.IsEnabled != newConfig.IsEnabled) return true;
			if (oldConfig.MaintenanceStart != newConfig.MaintenanceStart) return true;
			if (oldConfig.MaintenanceEnd != newConfig.MaintenanceEnd) return true;
			if (oldConfig.TimeZoneId != newConfig.TimeZoneId) return true;
			if (oldConfig.NotificationWindow != newConfig.NotificationWindow) return true;
			if (oldConfig.NotificationColor != newConfig.NotificationColor) return true;
			// Messages compare by value with string equality, so any edit to the text counts as a
			// change.
			if (oldConfig.NotificationMessage != newConfig.NotificationMessage) return true;

			return false;
		}

		private void OnHasMaintenanceChanged()
		{
			if (HasMaintenance)
			{
				m_timerRefresh.Start();
			}
			else
			{
				m_timerRefresh.Stop();
			}
		}

		private void OnIsDisplayedChanged()
		{
		}

		private void SubscribeProxy()
		{
			if (Proxy != null)
			{
				Proxy.LoggedOff += OnProxyLoggedOff;
				Proxy.LoggedOn += OnProxyLoggedOn;
				Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
			}
		}

		private void UnsubscribeProxy()
		{
			if (Proxy != null)
			{
				Proxy.LoggedOff -= OnProxyLoggedOff;
				Proxy.LoggedOn -= OnProxyLoggedOn;
				Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
			}
		}
		#endregion
	}
}
