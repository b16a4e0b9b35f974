namespace TelroTo.Modules
{
    /// <summary>
    /// List of all service states.
    /// </summary>
    public enum ServiceState
    {
        /// <summary>
        ///  Idle
        /// </summary>
        Idle = 0,
        /// <summary>
        ///  Service being initialized
        /// </summary>
        Initializing = 1,
        /// <summary>
        ///  Service initialized
        /// </summary>
        Initialized = 2,
        /// <summary>
        ///  Service being loaded
        /// </summary>
        Loading = 3,
        /// <summary>
        ///  Service loaded
        /// </summary>
        Loaded = 4,
        /// <summary>
        ///  Service being unloaded
        /// </summary>
        Unloading = 5,
        /// <summary>
        ///  Service unloaded
        /// </summary>
        Unloaded = 6,
        /// <summary>
        ///  Service in faulted state
        /// </summary>
        Faulted = 7
    }
}
