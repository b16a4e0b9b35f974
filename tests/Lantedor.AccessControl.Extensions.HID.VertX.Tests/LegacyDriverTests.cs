using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.DataTypes;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.Interop;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Publishing.Core;
using Lantedor.Sentinel.DeviceExtension.VertX;
using Lantedor.Sentinel.DeviceExtension.VertX.Api;
using Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers;
using SMCUnitExample.Host;
using Unity;
using Xunit;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Tests
{
    public class LegacyDriverTests
    {
        private static int s_tests;
        /// <summary>
        /// Each test's unit has a MAC of its own: the driver keeps its connections by MAC for the process, and a connection
        /// of the test before that closes late would otherwise end this test's.
        /// </summary>
        private static string Mac;

        public LegacyDriverTests() => Mac = $"00:06:8E:00:21:{++s_tests:X2}";

        /// <summary>
        /// A unit on this machine that takes the driver's handshake and answers each command with the given frames; it
        /// keeps the commands it read.
        /// </summary>
        private sealed class UnitOnLoopback : IDisposable
        {
            private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Func<string, string> m_answer;
            public readonly StringBuilder Received = new StringBuilder();

            public UnitOnLoopback(Func<string, string> answer)
            {
                m_answer = answer;
                m_listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

            private void Serve()
            {
                using (TcpClient client = m_listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    var buffer = new byte[1024];
                    int read;
                    string pending = string.Empty;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        pending += Encoding.ASCII.GetString(buffer, 0, read);
                        lock (Received)
                            Received.Append(Encoding.ASCII.GetString(buffer, 0, read));
                        // One command a frame: its length is the second field.
                        while (pending.Length >= 10 && pending.Length >= int.Parse(pending.Substring(5, 4)))
                        {
                            int length = int.Parse(pending.Substring(5, 4));
                            string command = pending.Substring(0, length);
                            pending = pending.Substring(length);
                            string reply = command.StartsWith("0045;") ? $"1042;0038;{Mac};0;1.0;"
                                : command.StartsWith("0070;") ? null : m_answer(command);
                            // A '|' in a reply ends one write: what follows comes in the driver's next read.
                            string[] pieces = reply?.Split('|') ?? new string[0];
                            for (int i = 0; i < pieces.Length; i++)
                            {
                                if (i > 0)
                                    Thread.Sleep(100);
                                stream.Write(Encoding.ASCII.GetBytes(pieces[i]), 0, pieces[i].Length);
                            }
                        }
                    }
                }
            }

            public void Dispose() => m_listener.Stop();
        }

        /// <summary>
        /// A unit's shell that answers only once connected: <c>ps</c> lists its comm task, under a new process id after
        /// each restart of the task.
        /// </summary>
        private sealed class UnitShell : ICommunicationClient
        {
            private int m_commTaskPid = 100;
            public bool IsConnected { get; private set; }
            public ConnectResult Reconnect() { IsConnected = true; return ConnectResult.Success; }
            public bool SendCommandWithResponse(string command, out string response)
            {
                if (IsConnected && command == "/etc/init.d/comm restart")
                    m_commTaskPid++;
                response = IsConnected && command == "ps" ? $"  {m_commTaskPid} root       1024 S   commtask\n" : string.Empty;
                return IsConnected;
            }
            public bool SendCommandWithResponse(string command, out string response, TimeSpan timeout) => SendCommandWithResponse(command, out response);
            public event VoidDelegate ConnectionLost { add { } remove { } }
            public event VoidDelegate<bool> ConnectionError { add { } remove { } }
            public event VoidDelegate<string> TraceReceived { add { } remove { } }
            public event VoidDelegate<string, string> Trace { add { } remove { } }
            public void Dispose(bool disposed) { }
            public ConnectResult UpdateConnectionInfo(IPEndPoint iPEndPoint, string userName, string password) => Reconnect();
            public void Disconnect() => IsConnected = false;
            public IPEndPoint LocalEndPoint => new IPEndPoint(IPAddress.Loopback, 0);
            public bool RebootUnit() => false;
            public bool WaitForBootupCompletion() => false;
            public List<KeyValuePair<string, int>> GetAvailableMemory() => new List<KeyValuePair<string, int>>();
            public ExpansionType GetExpansionType() => ExpansionType.None;
            public Dictionary<BoardType, BoardFirmwareLocation> GetFirmwareLocation() => new Dictionary<BoardType, BoardFirmwareLocation>();
            public bool IsNetworkConnectionValid() => IsConnected;
            public string MacAddress => Mac;
            public void OnConnectionLost() => IsConnected = false;
            public void OnStateMachineMacAddressReceived(string fullMac) { }
        }

        /// <summary>A frame as the unit sends it: code, the frame's whole length, then the body.</summary>
        private static string Frame(int code, string body) => $"{code:d4};{body.Length + 10:d4};{body}";

        private static Extension CreateExtension()
        {
            // The role's part: its process's services (the encryption service the driver asks for) and its directory.
            GlobalServiceHost.ServicePortal = new ProcessServicePortal();
            ExtensionHostLifetimeNotifications.Instance.OnHostLoad(new UnityContainer());
            var datastore = new HostDatastore(Guid.NewGuid());
            var descriptor = new Descriptor(Mac) { StaticIPAddress = IPAddress.Loopback, Username = "root", Password = "unit-password" };
            return new Extension(datastore, new HostDataModel(datastore), descriptor, new HostEventPort(), "test");
        }

        private static VertXApiWrapper Connect(Extension extension, UnitOnLoopback unit)
        {
            var wrapper = (VertXApiWrapper)extension.VertXWrapper;
            var connected = new ManualResetEventSlim();
            wrapper.Connected += w => connected.Set();
            wrapper.Init(Mac, new IPEndPoint(IPAddress.Loopback, unit.Port), null, string.Empty);
            Assert.True(connected.Wait(TimeSpan.FromSeconds(10)), "the unit's handshake was not accepted");
            return wrapper;
        }

        [Fact]
        public void HostCommandIsFramedAndTheUnitsAnswerParsed()
        {
            // 1095 answers the input status command: result, device state, the inputs' bits in hex.
            using (var unit = new UnitOnLoopback(command => command.StartsWith("0095;") ? Frame(1095, "0;1;00 0F;") : null))
            using (Extension extension = CreateExtension())
            {
                var status = Connect(extension, unit).QueryInputStatus(3);

                Assert.NotNull(status);
                Assert.True(status.IsValid);
                Assert.Equal(0, status.Result);
                Assert.Equal(0x0FL, status.InputStates);
                lock (unit.Received)
                    Assert.Equal("0045;0010;0070;0010;0095;0012;3;", unit.Received.ToString());
            }
        }

        [Fact]
        public void AnswerWhoseLengthFieldIsSplitBetweenTwoReadsIsParsed()
        {
            // The first read ends within the answer's length field; the rest of the frame comes in the next read.
            using (var unit = new UnitOnLoopback(command => command.StartsWith("0095;") ? Frame(1095, "0;1;00 0F;").Insert(7, "|") : null))
            using (Extension extension = CreateExtension())
            {
                VertXApiWrapper wrapper = Connect(extension, unit);
                var status = Task.Run(() => wrapper.QueryInputStatus(3));

                Assert.True(status.Wait(TimeSpan.FromSeconds(10)), "the split answer was not taken");
                Assert.Equal(0x0FL, status.Result.InputStates);
            }
        }

        [Fact]
        public void AlarmsOfAFullRingFileAreAllPendingWhenTheFileIsOpenedAgain()
        {
            // The ring file the units' alarms wait in until the driver takes them, opened again as the process's next start
            // opens it: a ring of three here, in place of the process's own, which is given back at the end.
            string processRing = Path.Combine(Path.GetTempPath(), "VertX", "Alarms.dat");
            string ring = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat");
            Assert.NotNull(VertXConnectionManager.Instance);
            CircularFile.Dispose();
            try
            {
                Assert.True(CircularFile.Initialize(ring, 3));
                CircularFile.Write("a1");
                CircularFile.Write("a2");
                CircularFile.Write("a3");
                Assert.Equal("a1", CircularFile.RemoveAlarm());
                CircularFile.Write("a4");
                Assert.Equal(3, CircularFile.PendingAlarmCount);
                CircularFile.Dispose();

                Assert.True(CircularFile.Initialize(ring, 3));
                Assert.Equal(3, CircularFile.PendingAlarmCount);
                Assert.Equal(new[] { "a2", "a3", "a4" }, new[] { CircularFile.RemoveAlarm(), CircularFile.RemoveAlarm(), CircularFile.RemoveAlarm() });
                Assert.Equal(0, CircularFile.PendingAlarmCount);
                CircularFile.Dispose();
            }
            finally
            {
                File.Delete(ring);
                CircularFile.Initialize(processRing, ushort.MaxValue);
            }
        }

        [Fact]
        public void UnitThatCannotProcessACommand()
        {
            // 9920: the unit could not process the command. To "upload current messages" (answered by 1062) that only
            // means it had nothing to do; to any other command the pairing of commands and answers is lost and the
            // driver drops the connection.
            using (var unit = new UnitOnLoopback(command => Frame(9920, "-1;")))
            using (Extension extension = CreateExtension())
            {
                VertXApiWrapper wrapper = Connect(extension, unit);
                var disconnected = new ManualResetEventSlim();
                wrapper.Disconnected += w => disconnected.Set();

                Assert.Equal(0, wrapper.UploadCurrentMessages());
                Assert.False(disconnected.IsSet);

                Assert.Equal(DateTime.MinValue, wrapper.GetTime());
                Assert.True(disconnected.Wait(TimeSpan.FromSeconds(10)), "the connection was kept after an unexpected answer");
                Assert.False(wrapper.IsConnected);
            }
        }

        [Fact]
        public void TaskRestartedThroughTheShellOfADisconnectedUnitIsCheckedAgainstItsProcessIdFromBeforeTheRestart()
        {
            // No host-command session, so the comm task is restarted through the shell, which the commit reconnects
            // first; the task is left pending in the caller's set until a new process id shows it restarted.
            var pending = new HashSet<GatewayTask> { GatewayTask.Communication };
            var taskManager = new TaskManager(Mac.Replace(':', '-'), new UnitShell());
            taskManager.RegisterTaskRestartRequest(pending);

            Assert.True(taskManager.CommitTaskRestarts());
            Assert.Empty(pending);
        }
    }
}
