/*
 * Abstract base for the parking zone reports, shown in the Config and Desktop applications and
 * configured by ParkingManagementReportConfiguration. Execute clears the refresh flag before
 * running. RetrieveRequiredReason asks for a reason through a dialog when the helper says one is
 * needed. PostProcessReportAction sets the flag and shows an information message. FlattenTime
 * resolves date-time criteria through the proxy.
 */
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Platform.Configuration;
using Lantedor.Platform.Resources;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Dialogs;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Reporting.Filters;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Windows.Controls;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    [TaskConfiguration(ApplicationType.Config, ApplicationType.Desktop)]
    [ReportConfiguration(typeof(ParkingManagementReportConfiguration))]
    public abstract class ParkingZoneReport : ProxyReport
    {
        #region Fields

        /// <summary>
        /// Set to true by PostProcessReportAction and cleared at the start of each Execute, so it
        /// records an action taken since the last run.
        /// </summary>
        protected bool m_needsRefresh;

        #endregion

        #region Properties

        /// <summary>
        /// A new capabilities object is built on each read, with full-resolution and enhanced
        /// images turned on.
        /// </summary>
        public override ReportPrintCapabilities PrintCapabilities => new ReportPrintCapabilities
        {
            HasFullResolutionImages = true,
            SupportsEnhancedImages = true,
        };

        #endregion

        #region Methods

        public override void Execute()
        {
            m_needsRefresh = false;

            base.Execute();
        }

        public override bool RetrieveRequiredReason()
        {
            // When no reason is required, this returns true without a dialog.
            if(AutoVuReportHelper.RequireReason(Proxy))
            {
                var reasonDialog = new ReportReasonDlg();
                reasonDialog.Initialize(Workspace);
                var result = reasonDialog.ShowDialog();

                // ShowDialog can return null or false; both count as a cancel, which returns false
                // and leaves GenerationReason unchanged.
                if(result.HasValue && result.Value)
                {
                    GenerationReason = reasonDialog.Reason;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Virtual, so derived reports can change what happens after an action while still setting
        /// the flag through the base call.
        /// </summary>
        protected virtual void PostProcessReportAction()
        {
            m_needsRefresh = true;
            EmoMessageBox.Show(TLanguage.GetString(4706), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Information, null, null);
        }

        /// <summary>The time range of a date-time filter, with relative ranges resolved now (null without a filter).</summary>
        protected Lantedor.Sentinel.Windows.Data.DataRanges.DataRange<System.DateTime> FlattenTime(DateTimeCriteria criteria) => DateTimeCriteria.FlattenTime(Proxy, criteria);

        #endregion
    }
}
