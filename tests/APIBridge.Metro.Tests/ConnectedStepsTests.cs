/*
 * Exercises the program's view models on a live session against a fresh test directory, installed
 * as DirectoryData.Current before the constructor logs App.LantedorService on as "op"/"pw". xUnit
 * builds a new instance for each test, so each one gets its own directory and its own snapshot of
 * the user folders, and Dispose clears the directory and puts the folders back. Commands are
 * started with Execute and then polled until a predicate on the view model holds, because they
 * finish in the background. Some tests open a TcpListener on a port the system picks, to play a
 * unit or a reachable port. All the tests share the static App services and the user's real
 * folders, and the "user folders" collection keeps them from running in parallel with other tests
 * that use those folders.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Services;
using APIBridge.Metro.ViewModels;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Xunit;

namespace APIBridge.Metro.Tests
{
    /// <summary>Steps that work on the live session, connected to a directory given to the SDK stand-in.</summary>
    [Collection("user folders")]
    public class ConnectedStepsTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the files are snapshotted before
        /// the logon can write any settings.
        /// </summary>
        private readonly TestFolders m_folders = new TestFolders();
        private readonly DirectoryData m_directory = TestDirectory.Create();

        public ConnectedStepsTests()
        {
            // The directory must be current before ConnectAsync, because the session's entities
            // come from it; the test fails right here if the logon does not succeed.
            DirectoryData.Current = m_directory;
            Assert.True(App.LantedorService.ConnectAsync("op", "pw", "localhost").Result.Success);
        }

        public void Dispose()
        {
            // This undoes the constructor so the next test installs its own directory; the folder
            // restore then deletes files this test made and rewrites the ones that were there
            // before.
            DirectoryData.Current = null;
            m_folders.Dispose();
        }

        /// <summary>
        /// Execute returns before the work is done, so the helper polls done for up to 15 s and
        /// fails if it never holds. The predicates all check an idle flag as well (IsBusy,
        /// IsLoading, IsRunning), so results are not read while the command is still filling them.
        /// </summary>
        private static void Run(System.Windows.Input.ICommand command, Func<bool> done)
        {
            command.Execute(null);
            Assert.True(SpinWait.SpinUntil(done, 15000), "the command did not finish");
        }

        [Fact]
        public void ArchiveExtractorSendsTheStateQueryToTheUnitAndKeepsItsAnswer()
        {
            var listener = new TcpListener(IPAddress.Any, 0);
            listener.Start();
            // This plays the unit: it accepts one connection, reads at most 64 bytes and echoes
            // them behind "asked: ". It then holds the socket open for 1.5 s, which is longer than
            // the view model's 1 s timeout.
            var unit = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var buffer = new byte[64];
                    int read = stream.Read(buffer, 0, buffer.Length);
                    var answer = Encoding.ASCII.GetBytes("asked: " + Encoding.ASCII.GetString(buffer, 0, read));
                    stream.Write(answer, 0, answer.Length);
                    Thread.Sleep(1500);
                }
            });
            try
            {
                var vm = new ArchiveExtractorViewModel { Port = ((IPEndPoint)listener.LocalEndpoint).Port, TimeoutSeconds = 1 };
                Run(vm.DiscoverUnitsCommand, () => !vm.IsBusy && vm.Units.Count > 0);
                foreach (var u in vm.Units)
                    u.IsSelected = u.IpAddress == "127.0.0.40";

                Run(vm.ExtractSelectedCommand, () => !vm.IsBusy && vm.Units.Any(u => !string.IsNullOrEmpty(u.LastDumpFile)));

                var row = vm.Units.Single(u => u.IpAddress == "127.0.0.40");
                // The dump file must hold exactly the reply, which shows the extractor sent "state
                // all\r\n" and kept the bytes it got back unchanged.
                Assert.Equal("asked: state all\r\n", File.ReadAllText(row.LastDumpFile));
                Assert.Contains("127.0.0.40", File.ReadAllLines(vm.CsvPath).Last());
            }
            finally
            {
                // The listener is stopped in finally so that its port is released even when an
                // assertion fails.
                listener.Stop();
            }
        }

        [Fact]
        public void SyncDecoderNamesRenamesTheDecodersNamedAfterAnotherCamera()
        {
            var vm = new DecoderNameSyncViewModel();
            vm.LoadAsync().Wait();

            // Only the Renamed monitor is listed: Shown, already named "VD - Lobby Cam - …" after
            // the camera it shows, needs no sync.
            var item = Assert.Single(vm.Items);
            Assert.Equal(TestDirectory.Renamed, item.MonitorGuid);
            vm.SyncAsync().Wait();

            // After the sync the name carries the camera it actually shows (Dock Cam) in front of
            // the WF102-5002 suffix, and Shown is left as it was.
            Assert.Equal("Dock Cam - WF102-5002", m_directory.Find(TestDirectory.Renamed).Name);
            Assert.Equal("VD - Lobby Cam - WF101-5001", m_directory.Find(TestDirectory.Shown).Name);
        }

        [Fact]
        public void SyncDecoderNamesNamesADecoderRenamedBeforeFromItsOriginalName()
        {
            var vm = new DecoderNameSyncViewModel();
            vm.LoadAsync().Wait();
            vm.SyncAsync().Wait();
            ((AnalogMonitor)m_directory.Find(TestDirectory.Renamed)).ConnectedEntity = TestDirectory.Lobby;

            // After the link is moved to Lobby Cam, the second load and sync must replace "Dock
            // Cam" rather than prefix the name it already gave, so the suffix stays WF102-5002.
            vm.LoadAsync().Wait();
            vm.SyncAsync().Wait();

            Assert.Equal("Lobby Cam - WF102-5002", m_directory.Find(TestDirectory.Renamed).Name);
        }
    
        [Fact]
        public void ConnectLogsOnAndSavedCredentialsComeBackWithTheirPasswordProtected()
        {
            // The constructor's session is dropped first, so ConnectCommand has to make a real
            // logon.
            App.LantedorService.DisconnectAsync().Wait();
            var vm = new ConnectSecurityViewModel { Hostname = "localhost", Username = "op", Password = "pw" };

            Run(vm.ConnectCommand, () => vm.IsConnected);
            vm.SaveCredentialsCommand.Execute(null);

            // The password must not be stored as a plain quoted JSON string; a new view model
            // reads the saved credentials back when it is built and recovers the original
            // password.
            Assert.DoesNotContain("\"pw\"", File.ReadAllText(Path.Combine(m_folders.AppData, "APIBridge", "users.json")));
            var reloaded = new ConnectSecurityViewModel();
            Assert.Equal(("localhost", "op", "pw"), (reloaded.Hostname, reloaded.Username, reloaded.Password));
        }

        [Fact]
        public void ConnectivityCheckReachesTheDirectoryPortAndReportsAClosedOne()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick a free port, which is open while the listener runs and
            // refused once it has stopped.
            int open = ((IPEndPoint)listener.LocalEndpoint).Port;
            var vm = new ConnectivityVerificationViewModel { Host = "127.0.0.1", Port = open };
            try
            {
                vm.VerifyAsync().Wait();
                Assert.Contains($"TCP 127.0.0.1:{open}: OK", vm.Results);
            }
            finally
            {
                listener.Stop();
            }

            // The same port is checked again after Stop, and now the result line for it must begin
            // with FAILED.
            vm.VerifyAsync().Wait();
            Assert.Contains(vm.Results, r => r.StartsWith($"TCP 127.0.0.1:{open}: FAILED"));
        }
    
        [Fact]
        public void ListingStepsListTheDirectorysCamerasDecodersAndEntities()
        {
            var cameras = new ListCamerasViewModel();
            Run(cameras.LoadCamerasCommand, () => !cameras.IsLoading && cameras.Cameras.Count > 0);
            var decoders = new ListDecodersViewModel();
            Run(decoders.LoadMonitorsCommand, () => !decoders.IsLoading && decoders.Monitors.Count > 0);

            Assert.Equal(new[] { "Dock Cam", "Lobby Cam" }, cameras.Cameras.Select(c => c.Name).OrderBy(n => n));
            var shown = decoders.Monitors.Single(m => m.Guid == TestDirectory.Shown);
            Assert.Equal(("Lobby Cam", "127.0.0.40"), (shown.ConnectedCameraName, shown.IpAddress));
            // There are four monitors in all; Shown shows Lobby Cam and belongs to the unit at
            // 127.0.0.40.
            Assert.Equal(4, decoders.Monitors.Count);
        }

        [Fact]
        public void UnconnectedDecodersListsOnlyTheMonitorsShowingNothing()
        {
            var vm = new UnconnectedDecodersViewModel();
            // Built while connected, the view model starts a discovery of its own: a second one begun before it ends fills the same list at once.
            Assert.True(SpinWait.SpinUntil(() => !vm.IsBusy && !string.IsNullOrEmpty(vm.LastRefreshTime), 15000));
            // Only after the constructor's own discovery has ended is a second one started, so its
            // result is the only thing that sets LastRefreshTime.
            Run(vm.DiscoverUnitsCommand, () => !vm.IsBusy && !string.IsNullOrEmpty(vm.LastRefreshTime));
            vm.SelectedUnit = vm.AvailableUnits.First(u => u.VideoUnitGuid == TestDirectory.Decoder);
            Run(vm.RefreshCommand, () => !vm.IsBusy && vm.UnconnectedDecoders.Count > 0);

            // Of the Decoder unit's monitors only Free shows no camera.
            Assert.Equal(TestDirectory.Free, Assert.Single(vm.UnconnectedDecoders).Guid);
        }
    
        [Fact]
        public void AddToPartitionAddsCamerasAndTheUnitsOfMonitors()
        {
            // The partition is added straight to the directory; its Members list is what the
            // commit fills, so its count of three marks the commit as done.
            var partition = m_directory.Add(new Partition { Name = "Site A" });
            var vm = new AddCamerasToPartitionViewModel();
            Run(vm.LoadCommand, () => !vm.IsBusy && vm.AvailableEntities.Count > 0);
            vm.SearchText = "Lobby";
            // The search "Lobby" narrows what is visible, and only those rows are staged.
            vm.StageAllVisibleCommand.Execute(null);
            vm.SelectedPartition = vm.Partitions.Single(p => p.Guid == partition.Guid);

            Run(vm.CommitCommand, () => !vm.IsBusy && partition.Members.Count == 3);

            // Besides the Lobby camera, the members are the two video units Decoder and
            // PreferredDecoder, so staged monitors are added to the partition as their units.
            Assert.Equal(new[] { TestDirectory.Lobby, TestDirectory.Decoder, TestDirectory.PreferredDecoder }.OrderBy(g => g), partition.Members.OrderBy(g => g));
        }
    
        [Fact]
        public void StreamCyclerSwitchesEachCamerasStreamAndRestoresIt()
        {
            // DwellSeconds = 0 lets each stream switch be restored without a wait.
            var vm = new StreamCycleViewModel { DwellSeconds = 0 };
            Run(vm.RefreshFromServerCommand, () => !vm.IsBusy && vm.AvailableUnits.Count > 0);
            vm.SelectedUnit = vm.AvailableUnits.First(u => u.VideoUnitGuid == TestDirectory.Decoder);
            Run(vm.AnalyzeCommand, () => !vm.IsBusy && vm.Rows.Count == 2);

            // A status ending in "…" marks a row still in progress, so the cycle is over once no
            // row has one.
            Run(vm.RunCycleCommand, () => !vm.IsBusy && vm.Rows.All(r => !r.Status.EndsWith("…")));

            Assert.Equal("Cycled & restored (Unicast → BestAvailable)", vm.Rows.Single(r => r.CameraGuid == TestDirectory.Lobby).Status);
            Assert.Equal("Skipped (no stream / read failed)", vm.Rows.Single(r => r.CameraGuid == TestDirectory.Dock).Status);
            // The directory's single VideoStream is back to BestAvailable, so the switch to
            // Unicast was undone.
            Assert.Equal(StreamConnectionType.BestAvailable, m_directory.Entities.OfType<VideoStream>().Single().PreferredConnectionType);
        }
    
        [Fact]
        public void AssociateMonitorsEvenlyNamesTheWfMonitorsAfterTheCamerasInTurn()
        {
            var vm = new UpdateDecoderNamesViewModel();
            // The preview pairs the two WF monitors, Renamed and Free, with cameras; completion of
            // the apply step is judged on Free, the last one to be named.
            Run(vm.PreviewAssociationsCommand, () => !vm.IsLoading && vm.AssociationPreviews.Count == 2);

            Run(vm.ApplyAssociationsCommand, () => !vm.IsLoading && m_directory.Find(TestDirectory.Free).Name == "Dock Cam - WF103-5003");

            Assert.Equal("Lobby Cam - WF102-5002", m_directory.Find(TestDirectory.Renamed).Name);
            // The description keeps the monitor's original name in front of an "Updated:" part.
            Assert.StartsWith("Original: WF102 - Analog monitor - 2 | Updated: ", m_directory.Find(TestDirectory.Renamed).Description);
            Assert.Equal("VD - Lobby Cam - WF101-5001", m_directory.Find(TestDirectory.Shown).Name);
        }
    
        [Fact]
        public void AssociateMonitorsEvenlyNamesEachMonitorOnceWhenCamerasOutnumberThem()
        {
            // A third camera makes cameras outnumber the two WF monitors, which must each still be
            // named once, with the same result as with two cameras.
            m_directory.Add(new Camera { Name = "Yard Cam" });
            var vm = new UpdateDecoderNamesViewModel();
            Run(vm.PreviewAssociationsCommand, () => !vm.IsLoading && vm.HasPreview);

            Run(vm.ApplyAssociationsCommand, () => !vm.IsLoading && !vm.HasPreview);

            Assert.Equal("Lobby Cam - WF102-5002", m_directory.Find(TestDirectory.Renamed).Name);
            Assert.Equal("Dock Cam - WF103-5003", m_directory.Find(TestDirectory.Free).Name);
        }
    
        [Fact]
        public void ApplyAssociationsReassociatesEachMonitorOfTheUnitWithItsCamera()
        {
            var vm = new AssociateMonitorsViewModel();
            Run(vm.DiscoverUnitsCommand, () => !vm.IsBusy && vm.AvailableUnits.Count > 0);
            vm.SelectedUnit = vm.AvailableUnits.First(u => u.VideoUnitGuid == TestDirectory.Decoder);
            // The Decoder unit has three monitors, but only the two that show a camera end up
            // "reassociated".
            Run(vm.LoadUnitCommand, () => !vm.IsBusy && vm.Items.Count == 3);
            int invalidatedBefore = App.LantedorService.InvalidatedCount;

            Run(vm.ReassociateAllCommand, () => !vm.IsBusy && vm.Items.Count(i => i.Status == "reassociated") == 2);

            Assert.Equal(TestDirectory.Dock, ((AnalogMonitor)m_directory.Find(TestDirectory.Renamed)).ConnectedEntity);
            // Free had no camera and keeps none (Guid.Empty).
            Assert.Equal(Guid.Empty, ((AnalogMonitor)m_directory.Find(TestDirectory.Free)).ConnectedEntity);
            // Each reassociation must invalidate the service's cache at least once, so the count
            // rises by at least two.
            Assert.True(App.LantedorService.InvalidatedCount >= invalidatedBefore + 2);
        }
    
        [Fact]
        public void MismatchedConnectionsFlagsTheDecoderNamedUnlikeItsCamera()
        {
            var vm = new MismatchedConnectionsViewModel(App.LantedorService, App.LoggingService);
            Run(vm.DiscoverUnitsCommand, () => !vm.IsBusy && vm.AvailableUnits.Count > 0);
            vm.SelectedUnit = vm.AvailableUnits.First(u => u.VideoUnitGuid == TestDirectory.Decoder);

            vm.AnalyzeCommand.Execute(null);
            // The status message is the failure text, so a failed analysis explains itself.
            Assert.True(SpinWait.SpinUntil(() => !vm.IsBusy && vm.MismatchedConnections.Count > 0, 15000), vm.StatusMessage);

            var mismatch = Assert.Single(vm.MismatchedConnections);
            Assert.Equal((TestDirectory.Renamed, "Dock Cam"), (mismatch.MonitorGuid, mismatch.CameraName));
            // Renamed shows Dock Cam, and its name's similarity to that camera is below the
            // threshold that flags a mismatch.
            Assert.True(mismatch.SimilarityPercentage < vm.SimilarityThreshold);
        }
    
        [Fact]
        public void ParallelBulkExportDumpsOverSeveralSessionsThenWritesTheForgeXml()
        {
            var vm = new BulkParallelExportViewModel { LicenseCount = 2 };
            vm.StartCommand.Execute(null);
            // The wait ends only when the run has stopped and a new export exists; New ignores
            // exports that were in Documents before the test.
            Assert.True(SpinWait.SpinUntil(() => !vm.IsRunning && m_folders.New("LantedorForge_PARALLEL_*.xml").Any(), 30000), vm.Status);

            var xml = File.ReadAllText(m_folders.New("LantedorForge_PARALLEL_*.xml").Single());
            Assert.Contains("Lobby Cam", xml);
            // "WF103 - Analog monitor - 3" is Free's original name, so the export holds the
            // monitors as they were before any renaming.
            Assert.Contains("WF103 - Analog monitor - 3", xml);
        }
    
        [Fact]
        public void PooledEngineWaitsForTheSessionWhileTheEngineIsConnecting()
        {
            using (var pe = new PooledEngine(0, App.LoggingService))
            {
                // A field-like event is stored in a private field of the same name, so reading
                // that delegate and calling it makes the engine report Connecting without a logon
                // having begun.
                var raise = (EventHandler<LogonStatusChangedEventArgs>)typeof(Engine).GetField("LogonStatusChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pe.Engine);
                raise(pe.Engine, new LogonStatusChangedEventArgs("localhost", ConnectionStateCode.Connecting));
                // The real logon arrives 1.2 s later with the right password, while ConnectAsync
                // below is given a wrong one ("not yet"): it can succeed only by waiting for that
                // session rather than logging on itself.
                Task.Delay(1200).ContinueWith(_ => pe.Engine.LogOn("localhost", "op", "pw"));

                Assert.True(pe.ConnectAsync("localhost", "op", "not yet", false).Result);
                Assert.True(pe.IsLive());
            }
        }
    
        [Fact]
        public void ReviewDataCountsTheMonitorsShowingACamera()
        {
            var vm = new ReviewDataViewModel();
            Run(vm.LoadDataCommand, () => !vm.IsLoading && vm.MonitorCount == 4);

            // Two cameras and three monitor-to-camera links; Twin is the one on PreferredDecoder,
            // and it shows Lobby Cam.
            Assert.Equal((2, 3), (vm.CameraCount, vm.AssociationCount));
            Assert.Contains(vm.Associations, a => a.MonitorGuid == TestDirectory.Twin && a.CameraName == "Lobby Cam");
        }
    
        [Fact]
        public void ReassociateUnitRemovesAndReappliesEachLinkOfTheUnit()
        {
            var vm = new ReassociateUnitViewModel();
            Run(vm.RefreshFromServerCommand, () => !vm.IsBusy && vm.AvailableUnits.Count > 0);
            vm.SelectedUnit = vm.AvailableUnits.First(u => u.VideoUnitGuid == TestDirectory.PreferredDecoder);
            // PreferredDecoder has a single monitor, Twin.
            Run(vm.LoadUnitCommand, () => !vm.IsBusy && vm.Items.Count == 1);

            Run(vm.RunCommand, () => !vm.IsBusy && vm.Items[0].Status.StartsWith("reassociated"));

            // After the link is removed and applied again, Twin shows Lobby Cam as it did before.
            Assert.Equal(TestDirectory.Lobby, ((AnalogMonitor)m_directory.Find(TestDirectory.Twin)).ConnectedEntity);
        }
    }
}
