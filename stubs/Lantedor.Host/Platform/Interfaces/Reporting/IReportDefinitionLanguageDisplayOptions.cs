// Stand-in for the host platform's Lantedor.Platform.Interfaces.Reporting.IReportDefinitionLanguageDisplayOptions (the user's display choice for an image field of a printed report).
namespace Lantedor.Platform.Interfaces.Reporting
{
    public interface IReportDefinitionLanguageDisplayOptions
    {
        ReportDefinitionLanguageImageSizing ReportDefinitionLanguageImageSizing { get; }
    }
}
