using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting;
using Lantedor.Synergis.Reporting.AutoVu;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Modules.Loaders;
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
        public void TheReportsRegisterByTheirGuidOnlyWhereTheLicenceGrantsTheirFeature()
        {
            // Logged on; the licence grants the AutoVu features but no patroller and no parking zone.
            var license = Fake<ITLicenseInfo>.Of((n, a) => n == "get_AutoVuFeaturesEnabled" ? (object)true : null);
            var config = Fake<IBOSystemConfiguration>.Of((n, a) => n == "get_License" ? license : null);
            var manager = Fake<IEntityManager>.Of((n, a) => n == "get_SystemConfiguration" ? config : null);
            var proxy = Fake<IDatastoreProxy>.Of((n, a) => n == "get_IsLoggedOn" ? (object)true : n == "get_EntityManager" ? manager : null);
            var workspace = new HostWorkspace(ApplicationType.SecurityDesk, proxy);
            FeatureAvailabilityManager.Instance.Initialize(workspace);

            // As 035's module hands its assembly's report types to the loader. (Its own discovery walks every type of the
            // assembly; under Mono those naming WPF controls do not load against the stand-ins.)
            Type[] types;
            try { types = typeof(LprReadsReport).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            bool IsReport(Type t) { try { return !t.IsAbstract && typeof(IReport).IsAssignableFrom(t); } catch (TypeLoadException) { return false; } }
            var reports = types.Where(IsReport).ToList();
            Assert.Equal(13, reports.Count);
            Assert.True(new ReportsLoader(workspace).Load(reports));

            Guid Id(Type report) => ((ReportAttribute)Attribute.GetCustomAttribute(report, typeof(ReportAttribute))).Guid;
            foreach (var report in new[] { typeof(LprReadsReport), typeof(LprHitsReport), typeof(HitsReadsPerDayReport), typeof(Lantedor.Synergis.Reporting.AutoVu.PatternAnalysis.MultiRegionReadReport) })
                Assert.Equal(report, ReportsProvider.GetReportType(Id(report)));
            foreach (var report in new[] { typeof(InventoryReport), typeof(ZoneOccupationReport), typeof(DailyUsagePerPatrollerReport), typeof(ParkingSessionsReport), typeof(ParkingZoneActivitiesReport) })
                Assert.Null(ReportsProvider.GetReport(Id(report)));
        }

        [Fact]
        public void TheInitializerRegistersTheMergeThatNamesTheReadsCameraDevices()
        {
            ReportInitializer.Load();
            var camera = Guid.NewGuid();
            var device = Fake<IBODevice>.Of((n, a) => n == "get_Name" ? "Lane 2" : null);
            var manager = Fake<IEntityManager>.Of((n, a) => n == "GetEntity" && a[0] is Guid id && id == camera ? device : null);
            var proxy = Fake<IDatastoreProxy>.Of((n, a) => n == "get_EntityManager" ? manager : null);
            var table = new DataTable();
            var column = table.Columns.Add("LprCameraDeviceId", typeof(Guid));
            table.Rows.Add(camera);
            table.Rows.Add(Guid.NewGuid());

            Assert.True(ReportMergingMethods.Merge(proxy, null, table, column));
            Assert.Equal("Lane 2", table.Rows[0]["LprCameraDeviceName"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["LprCameraDeviceName"]);
        }
    }
}
