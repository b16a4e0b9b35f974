using System;
using TelroTo.Business.Events;
using TelroTo.Business.Interfaces;

namespace TelroTo.Business.Schedule
{
    /// <summary>
    /// <para>Class used to call SettingScheduler for Update settings</para>
    /// </summary>
    public class SettingSchedulerWrapper : ISettingSchedulerWrapper, IDisposable
    {
        #region private members

        /// <summary>
        /// Points at the SettingScheduler singleton, shared by every wrapper.
        /// </summary>
        private readonly SettingScheduler _settingScheduler;

        #endregion private members

        #region public events

        /// <summary>
        /// Fires the move logs folder request event.
        /// This event is fired when settings application must move logs folder automatically.
        /// </summary>
        public event EventHandler<MoveLogsFolderEventArgs> MoveLogsFolderRequested;

        /// <summary>
        /// Fires the restart web API request event.
        /// This event is fired when settings application must restart web api automatically
        /// </summary>
        public event EventHandler RestartWebApiRequested;

        #endregion public events

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingSchedulerWrapper"/> class.
        /// </summary>
        public SettingSchedulerWrapper()
        {
            // Subscribing to the singleton adds handlers that are never removed, so each wrapper
            // built adds another forwarding pair.
            _settingScheduler = SettingScheduler.Instance;
            _settingScheduler.MoveLogsFolderRequested += OnMoveLogsFolderRequested;
            _settingScheduler.RestartWebApiRequested += OnRestartWebApiRequested;
        }
        #endregion

        #region destructor

        /// <summary>
        /// Performs releasing of resources
        /// </summary>
        public void Dispose()
        {
            // Disposing shuts down the shared Quartz scheduler; later schedule calls create a new
            // one.
            _settingScheduler?.Dispose();
        }
        #endregion

        #region event management

        private void OnMoveLogsFolderRequested(object sender, MoveLogsFolderEventArgs eventArgs)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from turning it null
            // between the check and the call.
            var eventHandler = MoveLogsFolderRequested;

            eventHandler?.Invoke(sender, eventArgs);
        }

        private void OnRestartWebApiRequested(object sender, EventArgs eventArgs)
        {
            var eventHandler = RestartWebApiRequested;

            eventHandler?.Invoke(sender, eventArgs);
        }
        #endregion
        #region public methods

        /// <summary>
        /// Schedules moving the logs folder from old location to newLogsFolder after a short delay
        /// </summary>
        /// <param name="oldLogsPath">The old logs path.</param>
        /// <param name="newLogsPath">New logs folder.</param>
        public void SetMoveLogsFolderSchedule(string oldLogsPath, string newLogsPath)
        {
            _settingScheduler.SetMoveLogsFolderSchedule(oldLogsPath, newLogsPath);
        }

        /// <summary>
        /// Restarts the web API.
        /// </summary>
        public void SetRestartWebApiSchedule()
        {
            _settingScheduler.SetRestartWebApiSchedule();
        }

        #endregion
    }
}
