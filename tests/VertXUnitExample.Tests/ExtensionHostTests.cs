/*
 * Runs ExtensionHost against a UnitFixture, which supplies the host's settings and a unit whose
 * received commands, answers, inputs and configuration files the tests can read and change. Each
 * test builds a host from m_unit.Host and uses discovery, connection, enrolment, event start,
 * offline synchronization or the debug console. It then asserts on the host's results, progress
 * and events and on the unit's logged commands and files. xUnit creates a new instance per test,
 * so every test gets a fresh fixture, which Dispose tears down after the host has been disposed by
 * its using block.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using VertXUnitExample.Host;
using Xunit;

namespace VertXUnitExample.Tests
{
    /// <summary>The VertX plug-in as the role finds, creates and drives it (the example host), against the unit stand-in.</summary>
    public class ExtensionHostTests : IDisposable
    {
        /// <summary>
        /// One per test instance. Changes a test makes to its files or to Host.Password do not
        /// carry over to other tests.
        /// </summary>
        private readonly UnitFixture m_unit = new UnitFixture();

        public void Dispose() => m_unit.Dispose();

        [Fact]
        public void The_plugin_folder_scan_finds_the_vertx_plugin_and_its_discovery_finds_the_unit()
        {
            using (var host = new ExtensionHost(m_unit.Host))
            {
                Assert.IsType<PluginDescriptor>(host.Plugin);
                Assert.Equal("Lantedor.Sentinel.DeviceExtension.VertX.Extension", host.Extension.GetType().FullName);

                // Discovery is given two seconds and must find exactly one unit. Comparing the
                // MAC, IP and firmware as one array reports all three on a mismatch.
                var found = (Descriptor)Assert.Single(host.Discover(TimeSpan.FromSeconds(2)));
                Assert.Equal(new object[] { "00:06:8E:01:02:03", "127.0.0.1", "3.5.1.1483" }, new object[] { found.PhysicalAddress, found.DiscoveredIPAddress, found.FirmwareVersion });
            }
        }

        [Fact]
        public async Task The_legacy_driver_connects_over_an_encrypted_session_and_sends_the_units_configuration_files()
        {
            // A concurrent queue, because lines may be added by the unit while the test is reading
            // them.
            var commands = new System.Collections.Concurrent.ConcurrentQueue<string>();
            m_unit.Unit.Log += line => commands.Enqueue(line);
            using (var host = new ExtensionHost(m_unit.Host))
            {
                var result = await host.ConnectAsync(CancellationToken.None);

                Assert.IsType<ExtensionConnectionResult.Connected>(result);
                Assert.Contains("Host session opened (encrypted)", commands);
                // At least one command with the 0079 prefix reached the unit during connect.
                Assert.Contains(commands, c => c.StartsWith("<< 0079;"));
                Assert.Equal("3.5.1.1483", host.Extension.DeviceExtensionDescriptor.FirmwareVersion);
                // The unit now reports to this host, with the shared seed, encrypted, and knows the role that owns it.
                Assert.Matches(@"^1\s+5\s+6\s+\*\s+\*\s+\S+\s+1\s+\*\s+s33d\s*$", m_unit.File("/mnt/data/config/CommHosts").Split('\n').Single(l => l.Length > 0 && !l.StartsWith("#")));
                Assert.Contains("use_encryption 1", m_unit.File("/mnt/data/config/CommCfg"));
                Assert.Contains("AccessManager=" + host.RoleGuid, m_unit.File("/mnt/data/config/owner"));
                // The half-second wait lets work still running after the connect settle before the
                // host and the fixture are disposed.
                await Task.Delay(500);
            }
        }

        [Fact]
        public async Task A_unit_whose_CommCfg_has_no_encryption_setting_is_connected_and_gets_it()
        {
            // Overwrites the unit's CommCfg before connecting with settings that leave out
            // use_encryption, so the later assertion shows that the connect added it.
            System.IO.File.WriteAllText(m_unit.Unit.LocalPath("/mnt/data/config/CommCfg"),
                "connect_on_start 0\nmaintain_host_connection 1\nconnection_port 4070\nlisten_port 4050\nreconnect_interval 15\ntimeout 60\nmessage_response_time 10\n");
            using (var host = new ExtensionHost(m_unit.Host))
            {
                Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));
                Assert.Contains("use_encryption 1", m_unit.File("/mnt/data/config/CommCfg"));
                await Task.Delay(500);
            }
        }

        [Fact]
        public async Task An_offline_synchronisation_of_the_enrolled_unit_runs_to_its_end_and_reads_the_units_free_memory()
        {
            using (var host = new ExtensionHost(m_unit.Host))
            {
                Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));
                // The unit must be enrolled and events started before synchronizing. EnrolUnit
                // returns the unit that the synchronization targets.
                var unit = host.EnrolUnit();
                await host.StartEventsAsync();

                var result = Assert.IsType<Lantedor.AccessControl.Extensions.HID.VertX.DataModel.ExtensionBase.VertXSuccessfulOfflineSynchronizationResult>(
                    await host.SynchronizeAsync(unit, Lantedor.Synergis.Common.Enumerations.OfflineSynchronizationOperationType.All, CancellationToken.None));

                Assert.Empty(result.Warnings);
                // The free memory read from the unit includes /dev/flash3 with 40960.
                Assert.Contains(new System.Collections.Generic.KeyValuePair<string, int>("/dev/flash3", 40960), result.AvailableMemory);
            }
        }

        [Fact]
        public async Task An_offline_synchronisation_sends_the_card_database_and_access_groups_of_a_card_granted_on_the_units_door()
        {
            // The fixture's helper connects, synchronizes with a rule granting this card and hands
            // back something to dispose when the test ends.
            using (await m_unit.SynchronizedHostGrantingAsync("26:0002C5B7"))
            {
                // The unit changed over to the new database: it holds the card, in access group 1 (the door's first reader), whose
                // schedule (the rule's Always schedule) covers every day.
                Assert.StartsWith("0;0002C5B7;0;0;;1;1;0;1;", m_unit.Unit.Answer("0025;0018;0002C5B7;").Substring(10));
                Assert.Contains("\n1 1 201", m_unit.File("/mnt/data/config/AccessLvls"));
                Assert.Contains("\ni 201 6 0 0 0 0 23 59 59", m_unit.File("/mnt/data/config/Schedules"));
            }
        }

        [Fact]
        public async Task A_web_console_debug_command_reaches_the_connected_unit_and_the_console_gets_the_units_return_value()
        {
            var commands = new System.Collections.Concurrent.ConcurrentQueue<string>();
            m_unit.Unit.Log += line => commands.Enqueue(line);
            using (var host = new ExtensionHost(m_unit.Host))
            {
                Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));
                // The connect has already sent 0079 commands, so the count is taken first and the
                // console's command is detected as exactly one more.
                int before = commands.Count(c => c.StartsWith("<< 0079;"));

                // The static debug entry point finds the connected unit by its short MAC, and its
                // reply text is what a web console would show.
                var reply = ExtensionHost.RunDebugCommand("SendCommandToVertX", host.Descriptor.MacAddressShort, "79", "", "1079");

                // Polls up to 20 times, 100 ms apart, so the command has about two seconds to
                // reach the unit.
                for (int i = 0; i < 20 && commands.Count(c => c.StartsWith("<< 0079;")) == before; i++)
                    await Task.Delay(100);
                Assert.Equal(before + 1, commands.Count(c => c.StartsWith("<< 0079;")));
                Assert.StartsWith("Sending command to unit", reply);
                Assert.EndsWith("Return value:\r\n     - [0]\r\n", reply);
                // A MAC that no unit has: the console gets the method's own answer.
                Assert.StartsWith("Unable to retrieve the Extension", ExtensionHost.RunDebugCommand("SendCommandToVertX", "FF:FF:FF", "79", "", "1079"));
                await Task.Delay(500);
            }
        }

        [Fact]
        public async Task An_alarm_of_the_unit_reaches_the_hosts_event_port()
        {
            using (var host = new ExtensionHost(m_unit.Host))
            {
                // Waits for the event that input event number 1001 brings.
                var acFailed = await EventAfterInputChange<ExtensionEvent.InterfaceAcFailStatusUpdated>(host, 1001);
                // The ?. makes a missing event fail the assertion rather than throw a
                // NullReferenceException.
                Assert.True(acFailed?.State);
                Assert.Equal(host.Descriptor.UniqueID, acFailed.InterfaceUniqueId);
            }
        }

        [Fact]
        public async Task An_input_change_of_the_units_reader_interface_reaches_the_event_port_as_its_input_device()
        {
            using (var host = new ExtensionHost(m_unit.Host))
            {
                var changed = await EventAfterInputChange<ExtensionEvent.InputStateUpdate>(host, 1003);
                // The expected device is the input on interface 0 whose InputID equals the
                // Door1Monitor status bit. The event must carry that input's UniqueID.
                var monitor = host.Descriptor.Inputs.OfType<InputDescriptor>().Single(d => d.InterfaceID == 0
                    && d.InputID == (int)Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits.V100StatusBit.Door1Monitor);
                Assert.Equal(monitor.UniqueID, changed?.Device);
                Assert.Equal(Lantedor.Synergis.Common.Enumerations.InputState.Open, changed.State);
            }
        }

        /// <summary>Connects and enrols the unit, starts its events, activates the unit's IO event number and waits for the event it brings.</summary>
        private async Task<T> EventAfterInputChange<T>(ExtensionHost host, int ioEventNumber) where T : ExtensionEvent
        {
            Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));
            host.EnrolUnit();
            await host.StartEventsAsync();

            // Activating the unit's IO event number is what makes it send the event.
            m_unit.Unit.SetInput(ioEventNumber, true);

            T received = null;
            // Checks up to 50 times, waiting 100 ms after each check, so about five seconds. The
            // result stays null if no event of type T arrives, and callers assert on it.
            for (int i = 0; i < 50 && received == null; i++, await Task.Delay(100))
                received = host.Events.Events.OfType<T>().FirstOrDefault();
            return received;
        }

        [Fact]
        public async Task A_wrong_unit_password_fails_the_enrolment_as_a_bad_user_password()
        {
            // Set before the host is built, so the connect uses the wrong password. The fixture is
            // per test, so no other test sees it.
            m_unit.Host.Password = "wrong";
            using (var host = new ExtensionHost(m_unit.Host))
            {
                var error = await Assert.ThrowsAnyAsync<Exception>(() => host.ConnectAsync(CancellationToken.None));

                Assert.Contains("Telnet connection could not be established", error.Message);
                // The progress steps record the enrolment error as the integer value of
                // ErrorBadUserPassword.
                Assert.Contains(host.Progress.Steps, s => s.Contains("error=" + (int)Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.VertXManualEnrollmentErrors.ErrorBadUserPassword));
            }
        }
    }
}
