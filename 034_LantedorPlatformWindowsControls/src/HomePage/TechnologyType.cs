namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// The product line a home page task belongs to (used to highlight it).
    /// </summary>
    public enum TechnologyType
    {
        All,
        Administration,
        Omnicast,
        Synergis,
        AutoVu,
        MissionControl,
        OrganizationalExtension,
    }
}
