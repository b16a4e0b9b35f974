// Stand-in for the host platform's Lantedor.Synergis.Reporting.FullSizeReportImagesHelper (whether reports show full-size images, a reporting setting).
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Reporting
{
    public static class FullSizeReportImagesHelper
    {
        /// <summary>Whether the reports of the workspace show full-size images (the reporting setting; false without a workspace).</summary>
        public static bool IsFullSizeReportImagesEnabled(IWorkspace workspace) =>
            workspace != null && Lantedor.Synergis.Configuration.ApplicationSettings.Reporting.Settings.FullSizeReportImages;
    }
}
