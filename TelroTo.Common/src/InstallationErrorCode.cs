namespace TelroTo.Common
{
    public enum InstallationErrorCode
    {
        None = 0,
        /// <summary>
        /// Only one error code apart from None.
        /// </summary>
        FiveSixAutoVuUnsupported = 1,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        MigrationRequired = 2
    }
}
