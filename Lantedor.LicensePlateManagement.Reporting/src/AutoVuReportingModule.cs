using Lantedor.Synergis.Windows.Data;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// The workspace module of the AutoVu reports: the workspace loads this plug-in's reports, filters and actions through it.
    /// </summary>
    public sealed class AutoVuReportingModule : ModuleBase
    {
        /// <summary>
        /// Registers the merges that name the units, rovers and camera devices in the reports' results.
        /// </summary>
        protected override void Initialize()
        {
            ReportInitializer.Load();
        }
    }
}
