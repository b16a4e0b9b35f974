namespace Lantedor.ServiceModel.Host
{
    /// <summary>
    /// The exit codes used to terminate a subprocess.
    /// </summary>
    public enum ProcessExitCodes
    {
        /// <summary>
        /// The subprocess exit code reserved for naturally exiting without errors.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Unexpected termination crash.
        /// </summary>
        UnknownProcessKill = -1,

        /// <summary>
        /// The subprocess was started with invalid arguments.
        /// </summary>
        BadArguments = -10000001,

        /// <summary>
        /// The subprocess was communicated with bad startup information.
        /// </summary>
        BadStartup = -10000002,

        /// <summary>
        /// An error occurred initializing the subprocess.
        /// </summary>
        BadInitialize = -10000003,

        /// <summary>
        /// A fatal exception occurred after startup.
        /// </summary>
        FatalException = -10000004,

        /// <summary>
        /// An IO exception occurred.
        /// </summary>
        FatalIpcException = -10000005,

        /// <summary>
        /// The parent process disconnected from the subprocess.
        /// </summary>
        ParentProcessExit = -10000006,

        /// <summary>
        /// The subprocess is still running. The parent process timed out while waiting for the start notification.
        /// </summary>
        StartupTimeout = -10000007,

        /// <summary>
        /// The subprocess is expected to be terminated.
        /// </summary>
        KilledByParent = -10000008,

        /// <summary>
        /// The process crash by an unknown.
        /// </summary>
        Unknown = -10000009,

        /// <summary>
        /// The process has been forced exiting by the manual test environment.
        /// </summary>
        EnvironmentExitByTest = -10000010,

        /// <summary>
        /// Mark as killed by a user from unit test.
        /// </summary>
        KilledByTest = -10000011
    }
}
