namespace TelroTo.Common
{
    public enum StartupType
    {
        /// <summary>
        /// Unknown is the default.
        /// </summary>
        Unknown,
        Auto,
        Manual,
        Disabled
    }
}
