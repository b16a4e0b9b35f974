namespace TelroTo.Common
{
    public enum GusVersionComparison
    {
        /// <summary>
        /// Compares the master's version against this machine's.
        /// </summary>
        MasterVersionEqual = 0,
        MasterVersionGreater = 1,
        MasterVersionLesser = 2,
    }
}
