namespace TelroTo.Common
{
    public enum InstallationProgress
    {
        Idle = 0,
        InProgress = 1,
        Success = 2,
        Failure = 3,
        /// <summary>
        /// RequireReboot is 4.
        /// </summary>
        RequireReboot = 4
    }
}
