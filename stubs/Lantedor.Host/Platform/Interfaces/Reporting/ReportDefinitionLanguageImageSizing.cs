// Stand-in for the host platform's Lantedor.Platform.Interfaces.Reporting.ReportDefinitionLanguageImageSizing (how an image fills its RDL cell).
namespace Lantedor.Platform.Interfaces.Reporting
{
    public enum ReportDefinitionLanguageImageSizing
    {
        AutoSize,
        Clip,
        Fit,
        Proportional,
        ActualSizeClip
    }
}
