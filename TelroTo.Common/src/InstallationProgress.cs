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
        RequireReboot = 4,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        Complete = 5,
        Completed = 6,
        Empty = 7,
        Error = 8,
        Failed = 9,
        InProcess = 10,
        Install = 11,
        Install_Doing = 12,
        Install_Failed = 13,
        Install_Successful = 14,
        Install_Warning = 15,
        InstallationNotStarted = 16,
        Installed = 17,
        InstalledFailed = 18,
        InstalledSuccess = 19,
        Installing = 20,
        NeedReboot = 21,
        Pending = 22,
        PendingReboot = 23,
        ReadyForInstallation = 24,
        RebootNeeded = 25,
        Succeeded = 26,
        None = 27,
        Reboot = 28,
        RestartRequiredToContinue = 29,
        Successful = 30
    }
}
