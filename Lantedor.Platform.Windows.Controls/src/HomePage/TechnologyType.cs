namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// The product line a home page task belongs to (used to highlight it). The values are those of the
    /// task descriptors' <see cref="Lantedor.Synergis.Common.Enumerations.TechnologyType"/>, so one converts to the other by a cast.
    /// </summary>
    public enum TechnologyType
    {
        Unknown,
        All,
        Administration,
        AutoVu,
        AVF,
        Diagnostics,
        LicensePlateManagement,
        LicensePlateRecognition,
        LPR,
        MissionControl,
        Omnicast,
        OrganizationalExtension,
        PatternAnalysis,
        SibylMix,
        Synergis
    }
}
