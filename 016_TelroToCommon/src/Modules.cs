namespace TelroTo.Common
{
    public enum Modules
    {
        /// <summary>
        /// None is 0.
        /// </summary>
        None = 0,
        SystemReporting = 1,
        RecommendedFirmware = 2
    }
}
