namespace TelroTo.Common
{
    public enum Modules
    {
        /// <summary>
        /// None is 0.
        /// </summary>
        None = 0,
        SystemReporting = 1,
        RecommendedFirmware = 2,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        SYSTEM_REPORTING = SystemReporting,
        Server = 3,
        System = 4
    }
}
