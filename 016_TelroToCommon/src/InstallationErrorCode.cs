namespace TelroTo.Common
{
    public enum InstallationErrorCode
    {
        None = 0,
        /// <summary>
        /// Only one error code apart from None.
        /// </summary>
        FiveSixAutoVuUnsupported = 1
    }
}
