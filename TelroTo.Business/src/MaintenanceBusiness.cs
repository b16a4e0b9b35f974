using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business
{
    /// <summary>
    /// Maintenance Business
    /// </summary>  
    public class MaintenanceBusiness : IMaintenanceBusiness, IDisposable
    {
        /// <summary>
        /// The maintenance timeout in milliseconds (30 minutes)
        /// </summary>
        private const int MAINTENANCE_TIMEOUT_MINUTES = 30 * 60 * 1000;

        /// <summary>
        /// The master GUS parameters
        /// </summary>
        private readonly IMasterGusParameters _masterGusParameters;

        /// <summary>
        /// The updater service parameters
        /// </summary>
        private readonly IUpdaterServiceParameters _updaterServiceParameters;

        /// <summary>
        /// The maintenance scheduler wrapper
        /// </summary>
        private readonly IMaintenanceSchedulerWrapper _maintenanceSchedulerWrapper;

        /// <summary>
        /// The logger helper
        /// </summary>
        private readonly ILoggerHelper _logger;

        /// <summary>
        /// Event Handler checking for updates
        /// </summary>
        public event EventHandler CheckForUpdatesRequested;

        /// <summary>
        /// Event Handler for maintenance
        /// </summary>
        public event EventHandler MaintenanceRequested;
        
        /// <summary>
        /// A time out timer for a slave update
        /// </summary>
        private readonly Timer _slaveMaintenanceTimer;

        /// <summary>
        /// Indicates if maintenance is activated after a slave update
        /// </summary>
        internal bool IsSlaveMaintenanceRunning { get; set; }

        /// <summary>
        /// A list of all the slaves received to update
        /// </summary>
        internal List<string> _allSlavesIdentifiers;

        /// <summary>
        /// A list of the already updated slaves
        /// </summary>
        internal List<string> _slavesIdentifiersUpdated;

        /// <summary>
        /// The lock
        /// </summary>
        private readonly Object _lock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="MaintenanceBusiness" /> class.
        /// </summary>
        /// <param name="masterGusParameters">The master GUS parameters.</param>
        /// <param name="updaterServiceParameters">The updater service parameters.</param>
        /// <param name="maintenanceSchedulerWrapper">The maintenance scheduler wrapper.</param>
        /// <param name="logHelperFactory">The log helper factory.</param>
        public MaintenanceBusiness(IMasterGusParameters masterGusParameters, IUpdaterServiceParameters updaterServiceParameters, IMaintenanceSchedulerWrapper maintenanceSchedulerWrapper, ILogHelperFactory logHelperFactory)
        {
            _masterGusParameters = masterGusParameters;
            _updaterServiceParameters = updaterServiceParameters;

            _maintenanceSchedulerWrapper = maintenanceSchedulerWrapper;
            _maintenanceSchedulerWrapper.CheckForUpdatesRequested += OnCheckForUpdatesRequested;
            _maintenanceSchedulerWrapper.MaintenanceRequested += OnMaintenanceRequested;

            // The interval is in milliseconds: 30 * 60 * 1000 = 1,800,000 ms, so the timeout fires
            // thirty minutes after the last Start. Enabled is false so no countdown runs until a
            // slave maintenance begins.
            _slaveMaintenanceTimer = new Timer { Interval = MAINTENANCE_TIMEOUT_MINUTES, Enabled = false };

            _slavesIdentifiersUpdated = new List<string>();
            _allSlavesIdentifiers = new List<string>();

            _logger = logHelperFactory.CreateLoggerHelper("MaintenanceBusiness");
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Only the wrapper's event subscriptions and the wrapper itself are released here.
            if (_maintenanceSchedulerWrapper != null)
            {
                _maintenanceSchedulerWrapper.CheckForUpdatesRequested -= OnCheckForUpdatesRequested;
                _maintenanceSchedulerWrapper.MaintenanceRequested -= OnMaintenanceRequested;
                _maintenanceSchedulerWrapper.Dispose();
            }
        }

        /// <summary>
        /// Called when [check for updates requested].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnCheckForUpdatesRequested(object sender, EventArgs e)
        {
            _logger.TraceInformation(CommonResources.STE_LOG_VALIDATE_AVAILABLE_UPDATE_B4_MAINTENANCE);

            if (CheckForUpdatesRequested != null)
            {
                CheckForUpdatesRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [maintenance requested].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnMaintenanceRequested(object sender, EventArgs e)
        {
            _logger.TraceInformation(CommonResources.STE_LOG_SCHEDULED_UPDATE);

            if (MaintenanceRequested != null)
            {
                MaintenanceRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indicates if the maintenance just received should be run on the specified slave
        /// </summary>
        /// <param name="slaveUniqueIdentifier"></param>
        /// <returns></returns>
        public bool IsMaintenanceApplicableForSlave(string slaveUniqueIdentifier)
        {
            var isApplicable = false;

            // Both conditions must hold; outside Compact mode or with no slave maintenance
            // running, no slave is recorded and false is returned.
            if (IsSlaveMaintenanceRunning && IsScModeValidForMaintenance())
            {
                lock (_lock)
                {
                    // A slave already updated in this maintenance gets false, so each identifier
                    // is applied at most once per maintenance cycle.
                    if (!_slavesIdentifiersUpdated.Contains(slaveUniqueIdentifier))
                    {
                        _slavesIdentifiersUpdated.Add(slaveUniqueIdentifier);
                        isApplicable = true;
                    }
                }

                // All Slaves are updated, Master Maintenance is completed
                if (AllSlavesUpdated())
                {
                    _logger.TraceInformation(CommonResources.STE_LOG_MAINTENANT_IS_COMPLETED);
                    CompleteMaintenance();
                }
            }

            return isApplicable;
        }

        /// <summary>
        /// Saves the state of the master maintenance.
        /// </summary>
        public void StartMaintenance()
        {
            _masterGusParameters.SaveMasterMaintenanceRunning(true);
        }

        /// <summary>
        /// Finishes the active maintenance and prepare for next one.
        /// </summary>
        public void CompleteMaintenance()
        {
            // The flag is cleared before the lists are reset, so callers that check it stop being
            // accepted before the lists are swapped.
            IsSlaveMaintenanceRunning = false;
            _slaveMaintenanceTimer.Stop();
            lock (_lock)
            {
                // Prepare for next maintenance
                _slavesIdentifiersUpdated = new List<string>();
                _allSlavesIdentifiers = new List<string>();
            }
            // The persisted master flag is cleared on every completion path: all slaves done,
            // timeout, schedule deletion or missing schedule.
            StopMasterMaintenance();
        }

        /// <summary>
        /// Starts the maintenance for the specified slaves.
        /// </summary>
        public void StartMaintenanceForSlaves(List<string> slaveIdentifiers)
        {
            IsSlaveMaintenanceRunning = true;
            lock (_lock)
            {
                // The caller's list is stored as is, without copying; later changes the caller
                // makes to it change which slaves are expected. A null list makes AllSlavesUpdated
                // return false, so only the timeout ends that maintenance.
                _allSlavesIdentifiers = slaveIdentifiers;
                _slavesIdentifiersUpdated = new List<string>();
            }
            // The timer is only started after the flag is set true, because
            // SetSlaveMaintenanceTimeout does nothing while the flag is false.
            SetSlaveMaintenanceTimeout();
        }

        /// <summary>
        /// Updates the maintenance schedule.
        /// </summary>
        /// <param name="schedule">The schedule.</param>
        public void UpdateMaintenanceSchedule(WeeklySchedule schedule)
        {
            // Outside Compact mode the new schedule is not saved and the scheduler is stopped
            // instead.
            if (IsScModeValidForMaintenance())
            {
                SaveMaintenanceScheduleParameter(schedule);
                RefreshMaintenanceSchedule();
            }
            else
            {
                StopMaintenanceSchedule();
                _logger.TraceWarning(string.Format(CommonResources.STE_LOG_CANNOT_CHANGE_MAINTENANCE, _updaterServiceParameters.CurrentSecurityCenterMode));
            }
        }

        /// <summary>
        /// Updates the maintenance delay.
        /// </summary>
        /// <param name="numberOfHours">The number of hours.</param>
        public void UpdateMaintenanceDelay(int? numberOfHours)
        {
            // Outside Compact mode the delay is not saved and the scheduler is stopped.
            if (IsScModeValidForMaintenance())
            {
                SaveMaintenanceDelay(numberOfHours);
                RefreshMaintenanceSchedule();
            }
            else
            {
                StopMaintenanceSchedule();
                _logger.TraceWarning(CommonResources.STE_LOG_MAINTENANCE_STOPPED_INVALID_MODE, _updaterServiceParameters.CurrentSecurityCenterMode);
            }
        }

        /// <summary>
        /// Deletes the update schedule.
        /// </summary>
        public void DeleteUpdateSchedule()
        {
            // Clearing both schedule and delay makes the refresh below find no schedule and stop
            // the scheduler when in Compact mode.
            SaveMaintenanceScheduleParameter(null);
            SaveMaintenanceDelay(null);

            // Schedule deleted, abort maintenance
            CompleteMaintenance();
            RefreshMaintenanceSchedule();
        }

        /// <summary>
        /// Stops the maintenance schedule.
        /// </summary>
        public void StopMaintenanceSchedule()
        {
            _maintenanceSchedulerWrapper.StopMaintenanceScheduler();
        }

        /// <summary>
        /// Refreshes the maintenance schedule.
        /// </summary>
        public void RefreshMaintenanceSchedule()
        {
            try
            {
                // Outside Compact mode the scheduler is left as it is; callers that need it
                // stopped call StopMaintenanceSchedule themselves.
                if (!IsScModeValidForMaintenance())
                {
                    return;
                }

                var maintenanceSchedule = GetMaintenanceSchedule();
                var maintenanceDelay = GetMaintenanceDelay();

                if (maintenanceSchedule != null)
                {
                    // The schedule is set before the delay is applied, so the delay works on the
                    // schedule just loaded.
                    _maintenanceSchedulerWrapper.SetMaintenanceSchedule(maintenanceSchedule);

                    if (maintenanceDelay != null)
                    {
                        _logger.TraceInformation(string.Format(CommonResources.STE_LOG_DELAYING_MAINTENANCE, maintenanceDelay.Value));
                        _maintenanceSchedulerWrapper.DelayMaintenance(maintenanceDelay.Value);
                    }
                }
                else
                {
                    // With no stored schedule the scheduler is stopped and any running maintenance
                    // is ended.
                    _maintenanceSchedulerWrapper.StopMaintenanceScheduler();
                    CompleteMaintenance();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failed refresh never reaches the callers
                // that save schedule or delay.
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_REFRESHING_MAINTENANCE);
            }
        }

        /// <summary>
        /// Gets the maintenance schedule.
        /// </summary>
        /// <returns></returns>
        public WeeklySchedule GetMaintenanceSchedule()
        {
            return _masterGusParameters.Maintenance.Schedule;
        }

        /// <summary>
        /// Gets the updates detected for maintenance.
        /// </summary>
        public bool GetUpdatesDetectedForMaintenance()
        {
            // Outside Compact mode this always reports no updates, whatever is stored.
            if (IsScModeValidForMaintenance())
            {
                return _masterGusParameters.Maintenance.UpdatesDetected;
            }
            _logger.TraceInformation(CommonResources.STE_LOG_NO_UPDATES_RETURNED_SC_MODE_NOT_COMPACT);
            return false;
        }

        /// <summary>
        /// Saves the updates detected for maintenance.
        /// </summary>
        public bool SaveUpdatesDetectedForMaintenance(bool updatesDetectedForMaintenance)
        {
            return _masterGusParameters.SaveMaintenanceUpdatesDetected(updatesDetectedForMaintenance);
        }

        /// <summary>
        /// Determines whether [is master maintenance started].
        /// </summary>
        public bool IsMasterMaintenanceStarted()
        {
            return _masterGusParameters.Maintenance.MasterMaintenanceRunning;
        }

        /// <summary>
        /// Determines whether [is sc mode valid for maintenance].
        /// </summary>
        private bool IsScModeValidForMaintenance()
        {
            return _updaterServiceParameters.CurrentSecurityCenterMode == SecurityCenterMode.Compact;
        }

        /// <summary>
        /// Determines whether [all slaves updated].
        /// </summary>
        private bool AllSlavesUpdated()
        {
            lock (_lock)
            {
                if (_allSlavesIdentifiers == null || _slavesIdentifiersUpdated == null)
                {
                    return false;
                }

                // Every expected identifier must be in the updated list; extra updated identifiers
                // do not matter. An empty expected list counts as all updated, so the first
                // applicable request completes maintenance at once.
                return !_allSlavesIdentifiers.Except(_slavesIdentifiersUpdated).Any();
            }
        }

        /// <summary>
        /// Sets the slave maintenance timeout.
        /// </summary>
        private void SetSlaveMaintenanceTimeout()
        {
            if (IsSlaveMaintenanceRunning)
            {
                // Removing the handler before adding it keeps exactly one subscription, so
                // repeated starts never make one timeout call CompleteMaintenance several times.
                _slaveMaintenanceTimer.Elapsed -= OnSlaveMaintenanceTimerElapsed;
                _slaveMaintenanceTimer.Elapsed += OnSlaveMaintenanceTimerElapsed;
                // Start on an already running timer restarts the full thirty minutes, so each new
                // batch of slaves gets its own complete window.
                _slaveMaintenanceTimer.Start();
            }
        }

        /// <summary>
        /// Handler for slave maintenance timeout
        /// </summary>
        private void OnSlaveMaintenanceTimerElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Fires on a timer thread, so CompleteMaintenance may run at the same time as
            // IsMaintenanceApplicableForSlave; the list updates are guarded by the lock but the
            // flag is not.
            _logger.TraceInformation(CommonResources.STE_LOG_MAINTENANCE_TIMED_OUT);
            CompleteMaintenance();
        }

        /// <summary>
        /// Saves the state of the master maintenance.
        /// </summary>
        private void StopMasterMaintenance()
        {
            _masterGusParameters.SaveMasterMaintenanceRunning(false);
        }

        /// <summary>
        /// Saves the maintenance schedule parameter.
        /// </summary>
        private bool SaveMaintenanceScheduleParameter(WeeklySchedule schedule)
        {
            return _masterGusParameters.SaveMaintenanceSchedule(schedule);
        }

        /// <summary>
        /// Gets the maintenance delay.
        /// </summary>
        public int? GetMaintenanceDelay()
        {
            return _masterGusParameters.Maintenance.NumberOfDelayedHours;
        }

        /// <summary>
        /// Sets the maintenance delay.
        /// </summary>
        /// <param name="delay">The delay in hours.</param>
        private bool SaveMaintenanceDelay(int? delay)
        {
            return _masterGusParameters.SaveMaintenanceDelay(delay);
        }
    }
}
