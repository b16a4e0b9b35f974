namespace Lantedor.Synergis.Reporting.AutoVu.Enumerations
{
    /// <summary>Unit of a vehicle speed read from an annotation field.</summary>
    public enum VehicleSpeedUnit
    {
        Unknown,
        Kmh,
        Mph,
    }
}
