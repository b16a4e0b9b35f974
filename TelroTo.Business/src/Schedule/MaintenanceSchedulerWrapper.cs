using System;
using System.Threading;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;

namespace TelroTo.Business.Schedule
{
    /// <summary>
    /// Forwards the events of the process-wide MaintenanceScheduler singleton, so every wrapper
    /// instance shares one schedule and one Quartz scheduler.
    /// </summary>
    public class MaintenanceSchedulerWrapper : IMaintenanceSchedulerWrapper, IDisposable
    {
        #region private members
        private readonly MaintenanceScheduler _maintenanceScheduler;
        private static int _liveWrapperCount;
        private int _disposed;

        #endregion private members

        #region public members

        /// <summary>
        /// Fires the CheckForUpdates event request.
        /// This event is fired when maintenance application must start looking
        /// for a new update (this happens 15 minutes before each scheduled maintenance).
        /// </summary>
        public event EventHandler CheckForUpdatesRequested;

        /// <summary>
        /// Fires the maintenance request event.
        /// This event is fired when maintenance application must start scheduled maintenance
        /// </summary>
        public event EventHandler MaintenanceRequested;

        #endregion public members

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MaintenanceSchedulerWrapper"/> class.
        /// </summary>
        public MaintenanceSchedulerWrapper()
        {
            // The singleton is shared; handlers attached here stay on it until Dispose removes
            // them.
            _maintenanceScheduler = MaintenanceScheduler.Instance;
            _maintenanceScheduler.MaintenanceRequested += OnMaintenanceRequested;
            _maintenanceScheduler.CheckForUpdatesRequested += OnCheckForUpdatesRequested;
            Interlocked.Increment(ref _liveWrapperCount);
        }

        #endregion

        #region destructor

        /// <summary>
        /// Performs releasing of resources
        /// </summary>
        public void Dispose()
        {
            // The shared scheduler is shut down only when the last wrapper holding it is disposed.
            if (Interlocked.Exchange(ref _disposed, 1) == 1)
            {
                return;
            }
            if (_maintenanceScheduler != null)
            {
                _maintenanceScheduler.MaintenanceRequested -= OnMaintenanceRequested;
                _maintenanceScheduler.CheckForUpdatesRequested -= OnCheckForUpdatesRequested;
                if (Interlocked.Decrement(ref _liveWrapperCount) == 0)
                {
                    _maintenanceScheduler.Dispose();
                }
            }
        }

        #endregion

        #region event managment

        private void OnCheckForUpdatesRequested(object sender, EventArgs eventArgs)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from turning it null
            // between the check and the call.
            var eventHandler = CheckForUpdatesRequested;

            eventHandler?.Invoke(sender, eventArgs);
        }

        private void OnMaintenanceRequested(object sender, EventArgs eventArgs)
        {
            var eventHandler = MaintenanceRequested;

            eventHandler?.Invoke(sender, eventArgs);
        }
        #endregion
        #region public methods

        /// <summary>
        /// Delays the scheduled maintenance with a specified ammount of hours
        /// </summary>
        public void DelayMaintenance(int numberOfHours)
        {
            // A call while a delayed maintenance is still scheduled is ignored, so the first
            // postponement stands until it runs.
            _maintenanceScheduler.DelayMaintenance(numberOfHours);
        }

        /// <summary>
        /// Sets the scheduled maintenance
        /// </summary>
        /// <param name="schedule">The schedule</param>
        public void SetMaintenanceSchedule(WeeklySchedule schedule)
        {
            _maintenanceScheduler.SetMaintenanceSchedule(schedule);
        }
        /// <summary>
        /// Stops the scheduled maintenance scheduler
        /// </summary>
        public void StopMaintenanceScheduler()
        {
            _maintenanceScheduler.StopMaintenanceScheduler();
        }

        #endregion
    }
}
