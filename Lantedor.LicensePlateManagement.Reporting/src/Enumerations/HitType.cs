namespace Lantedor.Synergis.Reporting.AutoVu.Enumerations
{
    /// <summary>Kind of hit as the reports show and filter it (mapped to and from the LPM service's HitType by AutoVuReport).</summary>
    public enum HitType
    {
        Hotlist,
        Overtime,
        Permit,
        SharedPermit,
    }
}
