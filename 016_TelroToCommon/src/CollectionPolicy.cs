namespace TelroTo.Common
{
    /// <summary>
    /// Unknown is 3, so it comes after the real policies rather than at the default 0.
    /// </summary>
    public enum CollectionPolicy
    {
        Off = 0,
        Anonymous = 1,
        On = 2,
        Unknown = 3
    }
}
