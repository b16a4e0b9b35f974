namespace TelroTo.Modules
{
    /// <summary>
    /// List of all module states.
    /// </summary>
    public enum ModuleState
    {
        /// <summary>
        ///  Idle
        /// </summary>
        Idle = 0,
        /// <summary>
        ///  Module being initialized
        /// </summary>
        Initializing = 1,
        /// <summary>
        ///  Module initialized
        /// </summary>
        Initialized = 2,
        /// <summary>
        ///  Module being loaded
        /// </summary>
        Loading = 3,
        /// <summary>
        ///  Module loaded
        /// </summary>
        Loaded = 4,
        /// <summary>
        ///  Module being unloaded
        /// </summary>
        Unloading = 5,
        /// <summary>
        ///  Module unloaded
        /// </summary>
        Unloaded = 6,
        /// <summary>
        ///  Module in faulted state
        /// </summary>
        Faulted = 7
    }
}
