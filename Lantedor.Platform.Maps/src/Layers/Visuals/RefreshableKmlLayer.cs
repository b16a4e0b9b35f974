using System;
using System.Windows.Threading;

using Lantedor.Platform.Maps.Layers.Visual;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Platform.Maps.Layers.Visuals
{
    /// <summary>
    /// Kml layer that refreshes data from a KML file.
    /// </summary>
    public class RefreshableKmlLayer : Visual.KmlLayer, IDisposable
    {
        /// <summary>
        /// Null until StartRefreshTimer runs with a nonzero rate, and set back to null on dispose.
        /// </summary>
        private DispatcherTimer m_timerRefresh;

        /// <summary>
        /// Gets or sets the refresh rate (# of seconds).
        /// </summary>
        public int RefreshRate { get; set; }

        /// <summary>
        /// Gets or sets the URL of the KML file to display.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the related XML layer entity.
        /// </summary>
        public XmlMapLayerConfiguration XmlLayer { get; set; }

        /// <summary>
        /// Occurs when a <see cref="RefreshableKmlLayer"/> timer's interval has elapsed and it is time to refresh the layer data.
        /// </summary>
        public event EventHandler<RefreshableKmlEventArgs> TimerTick;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The timer is released after the base cleanup, so a tick can still arrive during base
            // disposal.
            base.Dispose(disposing);

            // Unhooking the handler lets the dispatcher timer drop its reference to this layer.
            if (m_timerRefresh != null)
            {
                m_timerRefresh.Stop();
                m_timerRefresh.Tick -= OnTimerRefreshLayersTick;
                m_timerRefresh = null;
            }
        }

        /// <summary>
        /// Called when [timer refresh layers tick].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnTimerRefreshLayersTick(object sender, EventArgs eventArgs)
        {
            // The timer is stopped while handlers run, so a slow reload cannot overlap the next
            // tick and the interval is counted from when the handler finishes.
            m_timerRefresh.Stop();
            TimerTick?.Invoke(sender, new RefreshableKmlEventArgs(Url, XmlLayer));
            // Skips the restart if a handler disposed the layer, because the field is then null.
            m_timerRefresh?.Start();
        }

        /// <summary>
        /// Starts the refresh timer.
        /// </summary>
        public void StartRefreshTimer()
        {
            // Only stops the old timer and keeps its Tick subscription, so calling this again
            // replaces it with a new timer.
            StopRefreshTimer();

            // Zero turns refreshing off. A negative rate throws from the TimeSpan or
            // DispatcherTimer constructor.
            if (RefreshRate != 0)
            {
                // RefreshRate is in seconds, so 30 gives an interval of 00:00:30.
                TimeSpan timeSpan = new TimeSpan(0, 0, RefreshRate);
                // This DispatcherTimer constructor starts the timer at once. It must run on the UI
                // thread, because Tick fires on the current dispatcher.
                m_timerRefresh = new DispatcherTimer(timeSpan, DispatcherPriority.Normal, OnTimerRefreshLayersTick, Dispatcher.CurrentDispatcher);
            }
        }

        /// <summary>
        /// Stops the refresh timer.
        /// </summary>
        public void StopRefreshTimer()
        {
            m_timerRefresh?.Stop();
        }
    }
}
