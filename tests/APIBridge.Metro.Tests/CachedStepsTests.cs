/*
 * Tests the duplicate detector, the macro generator and the bulk CSV association against dump
 * files and the directory from TestDirectory.Create. xUnit makes a new instance for each test, so
 * every test gets fresh user folders, a fresh directory set as DirectoryData.Current, a connected
 * session and a new chained dump. Dispose clears the directory again. The shared "user folders"
 * collection keeps these tests from running alongside ConnectedStepsTests, which sets the same
 * static directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using APIBridge.Metro.Commands;
using APIBridge.Metro.ViewModels;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Xunit;

namespace APIBridge.Metro.Tests
{
    /// <summary>
    /// The steps that work from the local dumps (duplicate detector, macro generator): the dumps are
    /// made by the Forge &amp; Export step's "Dump All (chained)" against a directory given to the SDK stand-in.
    /// </summary>
    [Collection("user folders")]
    public class CachedStepsTests : IDisposable
    {
        private readonly TestFolders m_folders = new TestFolders();
        private readonly DirectoryData m_directory = TestDirectory.Create();

        public CachedStepsTests()
        {
            // This is set before connecting, so the session and the dump below run against this
            // test's directory.
            DirectoryData.Current = m_directory;
            Assert.True(App.LantedorService.ConnectAsync("op", "pw", "localhost").Result.Success);
            var export = new ExportDataViewModel();
            export.DumpAllChainedCommand.Execute(null);
            // The dump finishes in the background, and a completed cameras file among the new
            // files marks its end. On the 10 s timeout, the message shows the export status and
            // the files in Documents.
            Assert.True(SpinWait.SpinUntil(() => m_folders.New("Cameras_dump_completed_*.jsonl").Any(), 10000), export.StatusMessage + " | " + string.Join(",", System.IO.Directory.GetFiles(m_folders.Documents)));
        }

        public void Dispose()
        {
            DirectoryData.Current = null;
            m_folders.Dispose();
        }

        /// <summary>Executes the command and waits (10 s at most) until done holds.</summary>
        private static void Run(RelayCommand command, Func<bool> done)
        {
            command.Execute(null);
            // SpinUntil polls done and returns false after 10 s, which fails the test instead of
            // hanging it.
            Assert.True(SpinWait.SpinUntil(done, 10000), "the command did not finish");
        }

        [Fact]
        public void DuplicateDetectorKeepsTheMonitorOnThePreferredUnitAndRemovesTheOthers()
        {
            var vm = new DuplicateDetectorViewModel();
            Run(vm.ScanCommand, () => !vm.IsBusy);

            var group = Assert.Single(vm.DuplicateGroups);
            Assert.Equal("Lobby Cam", group.CameraName);
            // The Twin monitor is the one kept for Lobby Cam, so after the deletion Shown is
            // cleared to Guid.Empty while Twin still shows Lobby.
            Assert.Equal(TestDirectory.Twin, group.Monitors.Single(m => m.IsKeep).MonitorGuid);

            // The wait also needs a "Done." status, so it ends on the finished deletion and not
            // just on IsBusy being false.
            Run(vm.DeleteAllHighUnitsCommand, () => !vm.IsBusy && vm.StatusMessage.StartsWith("Done."));
            Assert.Equal(Guid.Empty, ((AnalogMonitor)m_directory.Find(TestDirectory.Shown)).ConnectedEntity);
            Assert.Equal(TestDirectory.Lobby, ((AnalogMonitor)m_directory.Find(TestDirectory.Twin)).ConnectedEntity);
        }

        [Fact]
        public void MacroGeneratorReassociatesEachConnectedMonitorAndSkipsTheFreeOne()
        {
            var vm = new MacroGeneratorViewModel();
            Run(vm.LoadFromCacheCommand, () => !vm.IsBusy && vm.AvailableCount > 0);
            vm.AddAllCommand.Execute(null);
            vm.SelectedTabIndex = 2;
            vm.SleepMs = 0;

            vm.GenerateCommand.Execute(null);

            // Of the directory's four monitors, three show a camera. So three
            // DisplayOnAnalogMonitor actions are emitted, and the free WF103 monitor is reported
            // as skipped.
            Assert.Contains($"Sdk.ActionManager.DisplayOnAnalogMonitor(Guid.Parse(\"{TestDirectory.Shown}\"), Guid.Parse(\"{TestDirectory.Lobby}\"));", vm.MacroOutput);
            Assert.Contains("// skipped (no connected camera): WF103 - Analog monitor - 3", vm.MacroOutput);
            Assert.Contains("Actions emitted for 3 monitor(s), skipped 1.", vm.MacroOutput);
        }

        [Fact]
        public void BulkCsvAssociationGivesEachCsvCameraAnEmptyMonitorOfTheScopeAndNamesIt()
        {
            var csv = Path.Combine(m_folders.Documents, "bulk_dump_test.csv");
            // The quoted name holds a comma and the last GUID does not parse. Two rows are
            // therefore expected: Dock, then Lobby.
            File.WriteAllLines(csv, new[] { "NAME,GUID", $"\"Dock, north\",{TestDirectory.Dock}", $"Lobby Cam,{TestDirectory.Lobby}", "broken,not-a-guid" });
            var vm = new BulkAssociationViewModel { CsvPath = csv };
            // LoadCsv is private, so reflection calls it to fill the rows from CsvPath.
            typeof(BulkAssociationViewModel).GetMethod("LoadCsv", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);
            Run(vm.DiscoverUnitsCommand, () => !vm.IsBusy);
            vm.SelectedUnit = vm.AvailableUnits.Single(u => u.VideoUnitGuid == TestDirectory.Decoder);

            vm.PreviewCommand.Execute(null);
            Run(vm.RunCommand, () => !vm.IsBusy);

            Assert.Equal(2, vm.Rows.Count);
            // Decoder has one empty monitor, Free. The Dock row takes it, so the Lobby row finds
            // none.
            Assert.Equal("No empty monitor available", vm.Rows[1].Status);
            var monitor = (AnalogMonitor)m_directory.Find(TestDirectory.Free);
            Assert.Equal(TestDirectory.Dock, monitor.ConnectedEntity);
            // The new name uses the CSV's "Dock, north" rather than the directory's camera name,
            // and the description keeps the monitor's old name.
            Assert.Equal("VD - Dock, north - VF2-5500-5003", monitor.Name);
            Assert.StartsWith("Original: WF103 - Analog monitor - 3", monitor.Description);
        }
    }
}
