/*
 * Loads the reporting plugins into a host workspace built on fakes and checks two things: which
 * reports become available after logon, and the merge method that adds camera device names. The
 * fakes answer member calls by name, with getters as "get_X" and event subscriptions as "add_X".
 * Lambdas read captured variables on every call, so a test can change an answer later. The
 * assembly attribute runs all test classes one at a time.
 */
using System;
using System.Data;
using System.Linq;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting;
using Lantedor.Synergis.Reporting.AutoVu;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Workspace;
using Xunit;
using Lantedor.Platform.Windows.Data.Tests;

// Mono's WindowsBase registers dependency properties in a dictionary that is not thread-safe: the classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lantedor.LicensePlateManagement.Reporting.Tests
{
    public class ReportsLoaderTests
    {
        [Fact]
        public void AtLogonTheModuleRegistersTheReportsWhoseFeatureTheLicenceGrants()
        {
            // An administrator; the licence grants the AutoVu features but no patroller and no parking zone.
            var loggedOn = false;
            // Holds the handler the plugin subscribes to LoggedOn, so the test can raise the logon
            // itself.
            EventHandler<LoggedOnEventArgs> logon = null;
            var license = Fake<ITLicenseInfo>.Of((n, a) => n == "get_AutoVuFeaturesEnabled" ? (object)true : null);
            var config = Fake<IBOSystemConfiguration>.Of((n, a) => n == "get_License" ? license : null);
            var manager = Fake<IEntityManager>.Of((n, a) => n == "get_SystemConfiguration" ? config : null);
            // The lambda reads loggedOn on every call, so setting it to true later changes what
            // the fake reports.
            var login = Fake<ILoginManager>.Of((n, a) => n == "get_IsLoggedOn" ? (object)loggedOn : null);
            var proxy = Fake<IDatastoreProxy>.Of((n, a) =>
            {
                if (n == "add_LoggedOn") logon = (EventHandler<LoggedOnEventArgs>)a[0];
                // IsLoggedOn and IsAdministrator read the same flag, so before logon the user is
                // neither; after it the user is both.
                return n == "get_IsLoggedOn" || n == "get_IsAdministrator" ? (object)loggedOn : n == "get_Login" ? login : n == "get_EntityManager" ? manager : null;
            });
            var workspace = new HostWorkspace(ApplicationType.SecurityDesk, proxy);
            // The singleton feature manager is bound to this workspace before the plugins load.
            FeatureAvailabilityManager.Instance.Initialize(workspace);

            // The host's start: it finds 030's module beside it and loads it; the reports wait for the logon.
            workspace.LoadPlugins();
            Assert.Contains(workspace.Modules.Items, m => m is AutoVuReportingModule);
            // Reads the report's Guid from its ReportAttribute, which is the key ReportsProvider
            // looks reports up by.
            Guid Id(Type report) => ((ReportAttribute)Attribute.GetCustomAttribute(report, typeof(ReportAttribute))).Guid;
            // Before the logon no reads report is registered yet.
            Assert.Null(ReportsProvider.GetReport(Id(typeof(LprReadsReport))));

            loggedOn = true;
            // Invoking the captured handler with null arguments stands in for the logon event.
            // This only works if loading the plugins subscribed to LoggedOn.
            logon(proxy, null);
            // Reports whose feature the licence grants are registered under their own type.
            foreach (var report in new[] { typeof(LprReadsReport), typeof(LprHitsReport), typeof(HitsReadsPerDayReport), typeof(Lantedor.Synergis.Reporting.AutoVu.PatternAnalysis.MultiRegionReadReport) })
                Assert.Equal(report, ReportsProvider.GetReportType(Id(report)));
            // The remaining reports stay unregistered after logon.
            foreach (var report in new[] { typeof(InventoryReport), typeof(ZoneOccupationReport), typeof(DailyUsagePerPatrollerReport), typeof(ParkingSessionsReport), typeof(ParkingZoneActivitiesReport) })
                Assert.Null(ReportsProvider.GetReport(Id(report)));
        }

        [Fact]
        public void TheModuleRegistersTheMergeThatNamesTheReadsCameraDevices()
        {
            // Loading the plugins registers the merge methods that the static
            // ReportMergingMethods.Merge call relies on; the workspace itself is not kept.
            new HostWorkspace(ApplicationType.SecurityDesk).LoadPlugins();
            var camera = Guid.NewGuid();
            var device = Fake<IBODevice>.Of((n, a) => n == "get_Name" ? "Lane 2" : null);
            // Only the known camera id resolves to a device; any other id gets null.
            var manager = Fake<IEntityManager>.Of((n, a) => n == "GetEntity" && a[0] is Guid id && id == camera ? device : null);
            var proxy = Fake<IDatastoreProxy>.Of((n, a) => n == "get_EntityManager" ? manager : null);
            var table = new DataTable();
            var column = table.Columns.Add("LprCameraDeviceId", typeof(Guid));
            table.Rows.Add(camera);
            table.Rows.Add(Guid.NewGuid());

            // The merge must report success and add a LprCameraDeviceName column beside the id
            // column.
            Assert.True(ReportMergingMethods.Merge(proxy, null, table, column));
            Assert.Equal("Lane 2", table.Rows[0]["LprCameraDeviceName"]);
            // A row whose device is unknown gets DBNull instead of a name.
            Assert.Equal(DBNull.Value, table.Rows[1]["LprCameraDeviceName"]);
        }
    }
}
