// Stand-in for the host platform's Lantedor.Platform.Interfaces.Reporting.ReportDefinitionLanguageDisplayOptions.
namespace Lantedor.Platform.Interfaces.Reporting
{
    public class ReportDefinitionLanguageDisplayOptions : IReportDefinitionLanguageDisplayOptions
    {
        public ReportDefinitionLanguageDisplayOptions(ReportDefinitionLanguageImageSizing sizing)
        {
            ReportDefinitionLanguageImageSizing = sizing;
        }

        public ReportDefinitionLanguageImageSizing ReportDefinitionLanguageImageSizing { get; }
    }
}
