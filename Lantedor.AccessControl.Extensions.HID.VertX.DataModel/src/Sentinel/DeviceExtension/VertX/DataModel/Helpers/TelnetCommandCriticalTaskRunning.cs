namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class provides the parameters for the Edge to determine if critical tasks are running.
    /// </summary>
    /// <seealso cref="Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers.TelnetCommand" />
    internal class TelnetCommandCriticalTaskRunning : TelnetCommand
    {
        #region Properties
        /// <summary>
        /// Gets a value indicating whether the critical tasks [are running].
        /// </summary>
        /// <value>
        /// <c>true</c> if the critical tasks [are running]; otherwise, <c>false</c>.
        /// </value>
        public bool CriticalTasksAreRunning
        {
            get;
            private set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandCriticalTaskRunning"/> class. 
        /// </summary>
        public TelnetCommandCriticalTaskRunning() : base(@"ps | egrep monitor\|commtask") { }
        #endregion

        #region Overrides of TelnetCommand

        /// <summary>
        /// Sets the response.
        /// </summary>
        /// <param name="response">The response</param>
        protected override void SetResponse(string response)
        {
            // Both paths must appear in the output. With only one of them running, the flag stays
            // false.
            if (response.Contains("/mnt/apps/bin/monitor") && response.Contains("/mnt/apps/bin/commtask"))
            {
                // The flag is set here and never cleared, so a later response without the tasks
                // leaves it true.
                CriticalTasksAreRunning = true;
            }

            base.SetResponse(response);
        }
        #endregion
    }
}
