namespace Lantedor.Archiver.Common.Enums
{
    /// <summary>
    /// How a unit discovery ended.
    /// </summary>
    public enum DiscoverUnitErrorCode
    {
        NoError
    }
}
