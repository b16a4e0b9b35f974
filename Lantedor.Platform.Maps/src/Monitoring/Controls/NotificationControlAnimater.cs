using System;
using System.Windows;
using System.Windows.Threading;

namespace Lantedor.Platform.Maps.Monitoring.Controls
{
    /// <summary>
    /// Shows a part of a notification and hides it again once a timer runs out, unless it is set to
    /// stay visible.
    /// </summary>
    public sealed class NotificationControlAnimater
    {
        private static readonly TimeSpan DisplayDuration = TimeSpan.FromSeconds(5);

        private readonly FrameworkElement m_control;
        private readonly DispatcherTimer m_timer;
        private bool m_isAlwaysVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationControlAnimater"/> class for the control.
        /// </summary>
        public NotificationControlAnimater(FrameworkElement control)
        {
            m_control = control ?? throw new ArgumentNullException(nameof(control));
            m_timer = new DispatcherTimer(DispatcherPriority.Normal, control.Dispatcher) { Interval = DisplayDuration };
            m_timer.Tick += OnTimerTick;
        }

        /// <summary>
        /// Sets whether the control stays visible whatever the timer; when it no longer has to, the timer decides again.
        /// </summary>
        public void SetIsControlAlwaysVisible(bool isAlwaysVisible)
        {
            m_isAlwaysVisible = isAlwaysVisible;
            if (isAlwaysVisible)
            {
                m_timer.Stop();
                DisplayControl();
            }
        }

        /// <summary>
        /// Shows the control.
        /// </summary>
        public void DisplayControl()
        {
            m_control.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Starts (again) the time after which the control is hidden.
        /// </summary>
        public void StartTimer()
        {
            m_timer.Stop();
            if (!m_isAlwaysVisible)
            {
                m_timer.Start();
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            m_timer.Stop();
            if (!m_isAlwaysVisible)
            {
                m_control.Visibility = Visibility.Collapsed;
            }
        }
    }
}
