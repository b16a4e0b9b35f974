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
        Unknown = 3,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        Cloud = 4,
        Default = 5,
        Enterprise = 6,
        Full = 7,
        Limited = 8,
        NoData = 9,
        NotDefined = 10,
        NotSpecified = 11,
        OFF = Off,
        OptIn = 12,
        Partial = 13
    }
}
