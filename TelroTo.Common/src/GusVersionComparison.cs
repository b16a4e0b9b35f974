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
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        Different = 3,
        Equal = 4,
        MasterOutdated = 5,
        Same = 6,
        SlaveOutdated = 7
    }
}
