namespace Lantedor.Synergis.Reporting.AutoVu.Enumerations
{
    /// <summary>What the user did with a hit, as the reports show and filter it (mapped to and from the LPM service's HitUserAction by AutoVuReport).</summary>
    public enum HitUserAction
    {
        NotEnforced,
        Accepted,
        Rejected,
        None,
        Enforced,
    }
}
