namespace TelroTo.Common
{
    public enum GusType
    {
        /// <summary>
        /// Master is 0 and therefore the default.
        /// </summary>
        Master = 0,
        Slave = 1,
        Standalone = 2
    }
}
