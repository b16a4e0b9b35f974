namespace TelroTo.Common
{
    public enum SecurityCenterMode
    {
        /// <summary>
        /// None is 0.
        /// </summary>
        None = 0,
        Standard = 1,
        Compact = 2,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        Lite = 3,
        SqlExpressC = 4
    }
}
