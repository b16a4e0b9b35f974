namespace Lantedor.Synergis.Reporting.AutoVu.Enumerations
{
    /// <summary>Unit of the distance of the duplicate plate filter; its criteria store it as an int (1, the default, is kilometres).</summary>
    public enum DistanceMeasurement
    {
        Miles = 0,
        Kilometers = 1,
    }
}
