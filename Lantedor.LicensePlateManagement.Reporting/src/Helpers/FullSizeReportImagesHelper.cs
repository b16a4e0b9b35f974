using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
    /// <summary>
    /// Tells whether the reports load their plate images in full size: the "IsHighResImagesEnabled" setting of the
    /// workspace's "AutoVu" options (the setting the image loader follows).
    /// </summary>
    public static class FullSizeReportImagesHelper
    {
        /// <summary>The name of the options page that holds the setting.</summary>
        public const string OptionsName = "AutoVu";

        /// <summary>The name of the setting.</summary>
        public const string SettingName = "IsHighResImagesEnabled";

        /// <summary>
        /// Whether full-size report images are enabled in the workspace's options; false when the workspace has no
        /// such options page or the setting is not set.
        /// </summary>
        public static bool IsFullSizeReportImagesEnabled(IWorkspace workspace)
        {
            var options = (workspace as Lantedor.Workspace.IWorkspace)?.Options?[OptionsName];
            return options != null && options[SettingName] is bool enabled && enabled;
        }
    }
}
