// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.TechnologyType (the product family a task or report belongs to).

namespace Lantedor.Synergis.Common.Enumerations
{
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
