namespace TelroTo.Common
{
    public enum SecurityCenterMode
    {
        /// <summary>
        /// None is 0.
        /// </summary>
        None = 0,
        Standard = 1,
        Compact = 2
    }
}
