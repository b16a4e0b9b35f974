/*
 * Watches a WPF dispatcher for hangs. A probe callback is queued on the dispatcher thread, and a
 * one-shot thread-pool timer checks after the configured number of seconds (10 by default) whether
 * the probe has run. If it has not, the monitor posts a window message to the dispatcher's window
 * and logs a warning. It then probes again, so checks repeat while the watchdog stays armed. Proxy
 * logon starts probing after a 30-second delay, logoff disarms both timers, and the two Boolean
 * flags are shared between the timer thread and the dispatcher thread.
 */
using Lantedor.Configuration;
using Lantedor.Diagnostics.Logging;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Platform.Windows.Data
{
    public class DispatcherMonitor
    {
        /// <summary>
        /// Win32 PostMessage imported under another name; it queues the message and returns without
        /// waiting, so the watchdog thread never blocks on the frozen dispatcher thread, and it
        /// returns false when posting fails.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
        internal static extern Boolean TryPostDispatcherMessage(HandleRef hwnd, WindowMessage msg, IntPtr wparam, IntPtr lparam);

        private readonly Dispatcher m_dispatcher;
        /// <summary>
        /// Thread-pool timer used as a one-shot watchdog; each arming by TestDispatcher gives a
        /// single callback to CheckIfDispatcherFrozen.
        /// </summary>
        private readonly Timer m_dispatcherThreadWatchdog;
        private readonly ILogger m_logger;
        /// <summary>
        /// Null until the first logon, then created once and reused for later logons.
        /// </summary>
        private DispatcherTimer? m_logonTimer;
        private IDatastoreProxy? m_proxy;

        /// <summary>
        /// Set true just before a probe is queued and cleared by the probe on the dispatcher
        /// thread; still true when the watchdog fires means the probe has not run yet.
        /// </summary>
        private Boolean m_isDispatcherFrozen;
        /// <summary>
        /// Separates the first warning of a freeze from the later "still frozen" ones; reset only
        /// when a probe is answered.
        /// </summary>
        private Boolean m_wasKickstartDispatcherAttempted;

        public DispatcherMonitor(Dispatcher dispatcher, IDatastoreProxy proxy)
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            m_dispatcher = dispatcher;
            m_logger.Info?.Trace("Starting DispatcherMonitor for dispatcher '" + m_dispatcher.Thread.Name + "'");

            // Created disarmed (infinite due time and period); nothing is checked until
            // TestDispatcher arms it.
            m_dispatcherThreadWatchdog = new Timer(CheckIfDispatcherFrozen, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

            m_proxy = proxy;
            // When the proxy is already logged on, probing starts at once instead of waiting for
            // the delayed probe that OnProxyLoggedOn sets up.
            if (proxy.IsLoggedOn)
            {
                TestDispatcher();
            }

            SubscribeProxy();
        }

        private void OnLogonTimerTicked(Object? sender, EventArgs e)
        {
            // The timer is non-null here because only OnProxyLoggedOn creates and starts it;
            // stopping it makes the 30-second delay fire once per logon.
            m_logonTimer!.Stop();
            TestDispatcher();
        }

        private void OnProxyLoggedOff(Object? sender, LoggedOffEventArgs e)
        {
            m_logonTimer?.Stop();
            // Disarms the watchdog; a probe already queued may still run later and clear the
            // flags.
            m_dispatcherThreadWatchdog.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        private void OnProxyLoggedOn(Object? sender, LoggedOnEventArgs e)
        {
            if (m_logonTimer is null)
            {
                // Bound to the monitored dispatcher, so the tick, and with it the first probe
                // after logon, runs on that dispatcher's thread at Background priority.
                m_logonTimer = new DispatcherTimer(TimeSpan.FromSeconds(30), DispatcherPriority.Background, OnLogonTimerTicked, m_dispatcher);
            }
            m_logonTimer.Start();
        }

        /// <summary>
        /// Watchdog callback on a thread-pool thread. With the default 10 s, a probe unanswered
        /// after 10 s causes a kickstart and an "attempting" warning; if the next probe is also
        /// unanswered 10 s later, another kickstart is posted and "still frozen" is logged.
        /// </summary>
        private void CheckIfDispatcherFrozen(Object? state)
        {
            try
            {
                if (m_isDispatcherFrozen)
                {
                    // The message is posted before the warning, so the logged warning follows an
                    // attempt already made.
                    KickStartDispatcher();

                    if (m_wasKickstartDispatcherAttempted)
                    {
                        m_logger.Warning?.Trace("Dispatcher '" + m_dispatcher.Thread.Name + "' still frozen. Kickstart didn't successfully bring it back.");
                    }
                    else
                    {
                        int timeout = DispatcherMonitorConfig.Default?.KickstartTimeout ?? 10;
                        m_logger.Warning?.Trace($"Dispatcher '{m_dispatcher.Thread.Name}' seems to have been frozen for at least {timeout} seconds. Attempting to kickstart");
                    }
                    m_wasKickstartDispatcherAttempted = true;
                }

                // Runs whether or not the dispatcher was frozen, re-arming the one-shot watchdog
                // so checking continues.
                TestDispatcher();
            }
            catch (Exception ex)
            {
                // Reflection or interop errors from a kickstart land here and are only logged; the
                // watchdog is then not re-armed by this call, since TestDispatcher is skipped.
                m_logger.Error?.Trace(ex, "Dispatcher '" + m_dispatcher.Thread.Name + "' frozen check failed.");
            }
        }

        /// <summary>
        /// Reads the dispatcher's non-public _window field, that object's non-public _value field,
        /// then its Handle property, all by reflection; if any step yields null the result is
        /// IntPtr.Zero.
        /// </summary>
        private IntPtr GetDispatcherHwnd()
        {
            Object? window = typeof(Dispatcher).GetField("_window", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(m_dispatcher);
            Object? dispatcherWindow = window?.GetType().GetField("_value", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(window);
            Object? hwnd = dispatcherWindow?.GetType().GetProperty("Handle")?.GetValue(dispatcherWindow, null);
            if (hwnd is not null)
            {
                return (IntPtr)hwnd;
            }
            return IntPtr.Zero;
        }

        private void KickStartDispatcher()
        {
            // Its value, read below, is the message that gets posted; if the field is absent the
            // method returns without posting or logging.
            FieldInfo? message = typeof(Dispatcher).GetField("_msgProcessQueue", BindingFlags.NonPublic | BindingFlags.Static);
            if (message != null)
            {
                WindowMessage msg = (WindowMessage)message.GetValue(null)!;
                IntPtr hwnd = GetDispatcherHwnd();
                // A zero handle short-circuits the post, so a missing window and a failed
                // PostMessage log the same warning.
                if (hwnd == IntPtr.Zero || !TryPostDispatcherMessage(new HandleRef(m_dispatcher, hwnd), msg, IntPtr.Zero, IntPtr.Zero))
                {
                    m_logger.Warning?.Trace("KickStart message was NOT succesfully sent to dispatcher '" + m_dispatcher.Thread.Name + "'");
                }
                else
                {
                    m_logger.Info?.Trace("KickStart message succesfully sent to dispatcher '" + m_dispatcher.Thread.Name + "'");
                }
            }
        }

        private void SubscribeProxy()
        {
            if (m_proxy is not null)
            {
                m_proxy.LoggedOff += OnProxyLoggedOff;
                m_proxy.LoggedOn += OnProxyLoggedOn;
            }
        }

        private void TestDispatcher()
        {
            m_logger.Debug?.Trace("Testing dispatcher '" + m_dispatcher.Thread.Name + "'");
            // Set before queuing: if set after BeginInvoke, the probe could already have run and
            // cleared it, leaving a false freeze.
            m_isDispatcherFrozen = true;

            // BeginInvoke only queues the probe; it runs once the dispatcher thread gets to it in
            // its queue.
            m_dispatcher.BeginInvoke(new Action(() =>
            {
                m_isDispatcherFrozen = false;
                m_wasKickstartDispatcherAttempted = false;
                m_logger.Debug?.Trace("Dispatcher '" + m_dispatcher.Thread.Name + "' answered.");
            }));

            // Falls back to 10 seconds when no configuration instance is available.
            int timeout = DispatcherMonitorConfig.Default?.KickstartTimeout ?? 10;
            // Infinite period makes the watchdog fire once; the next check is armed only by the
            // next TestDispatcher call.
            m_dispatcherThreadWatchdog.Change(TimeSpan.FromSeconds(timeout), Timeout.InfiniteTimeSpan);
        }
        /// <summary>
        /// Types the message argument of the PostMessage import; the posted value comes from the
        /// dispatcher field, not from these members.
        /// </summary>
        internal enum WindowMessage
        {
            WM_USER = 0x0400,
            WM_APP = 0x8000
        }
    }

    /// <summary>
    /// Configuration class for the DispatcherMonitor. This allows to configure the timeout
    /// before a dispatcher is considered frozen.
    /// </summary>
    /// <remarks>
    /// If you are considering lowering this value, please make sure that you are not
    /// running a dispatcher on a thread that is doing a lot of work.
    /// </remarks>
    [ConfigurationClass(DefaultName = "dispatcherMonitor")]
    public class DispatcherMonitorConfig
    {
        /// <summary>
        /// Gets or sets the number of seconds to wait before trying to the kickstart dispatcher.
        /// </summary>
        [ConfigurationProperty(Name = "kickstartTimeout", DefaultValue = 10)]
        public int KickstartTimeout { set; get; }

        /// <summary>
        /// Gets the default configuration class located in the XML configuration
        /// </summary>
        public static DispatcherMonitorConfig Default { get; }

        /// <summary>
        /// Runs once, before the class is first used, so Default is read from the GeneralSettings
        /// section a single time.
        /// </summary>
        static DispatcherMonitorConfig()
        {
            Default = GlobalConfigurationManager.GetConfigurationSection<DispatcherMonitorConfig>("GeneralSettings");
        }
    }
}
