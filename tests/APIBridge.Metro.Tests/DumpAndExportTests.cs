/*
 * Drives LantedorService against TestDirectory. Each test gets a new directory, a connected
 * service and its own TestFolders. It then checks the JSON or XML the service returns and the
 * files it leaves in the user folders. Entries are picked out of the results by TestDirectory's
 * fixed Guids.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;
using Lantedor.Sdk;
using Xunit;

namespace APIBridge.Metro.Tests
{
    /// <summary>The Forge &amp; Export step's service calls, against a directory given to the SDK stand-in.</summary>
    [Collection("user folders")]
    public class DumpAndExportTests : IDisposable
    {
        private readonly TestFolders m_folders = new TestFolders();
        private readonly LantedorService m_service = new LantedorService();

        /// <summary>
        /// The directory is set before ConnectAsync so that the op/pw logon is checked against the
        /// user TestDirectory adds. Result blocks until the call ends, so a failed logon fails the
        /// test here.
        /// </summary>
        public DumpAndExportTests()
        {
            DirectoryData.Current = TestDirectory.Create();
            Assert.True(m_service.ConnectAsync("op", "pw", "localhost").Result.Success);
        }

        /// <summary>
        /// The service is disposed while its directory is still set. Current is cleared so the next
        /// test starts with none, and the folders go last.
        /// </summary>
        public void Dispose()
        {
            m_service.Dispose();
            DirectoryData.Current = null;
            m_folders.Dispose();
        }

        [Fact]
        public void MonitorDumpMatchesEachMonitorToTheCameraItsNameCarries()
        {
            var result = m_service.DumpAllAnalogMonitorsToJsonAsync().Result;

            var entries = JsonSerializer.Deserialize<MonitorDumpEntry[]>(result.Data);
            var shown = entries.Single(e => e.Guid == TestDirectory.Shown.ToString());
            Assert.True(shown.IsConfigured);
            Assert.Equal("Lobby Cam", shown.CameraName);
            Assert.StartsWith("rtsp://127.0.0.1", shown.MediaUriRTSP);
            Assert.False(entries.Single(e => e.Guid == TestDirectory.Free.ToString()).IsConfigured);
        }

        [Fact]
        public void CameraDumpWritesOneLinePerCameraToACompletedFile()
        {
            var result = m_service.DumpAllCamerasToJsonAsync().Result;

            Assert.True(result.Success, result.Message);
            // New returns the files matching the pattern, and Single fails on zero or several
            // completed files. There are two lines because the directory holds two cameras.
            var lines = File.ReadAllLines(m_folders.New("Cameras_dump_completed_*.jsonl").Single());
            Assert.Equal(2, lines.Length);
            Assert.Contains(lines, l => l.Contains("\"name\":\"Lobby Cam\"") && l.Contains("\"isSequence\":false"));
        }

        [Fact]
        public void ForgeExportNestsEachDecodersCameraAndArchivesTheProgressFile()
        {
            var result = m_service.ExportToXmlAsync(new ExportParameters()).Result;

            Assert.True(result.Success, result.Message);
            var device = XDocument.Load(result.Data).Root.Element("monitors").Elements("monitor_device").Single(d => d.Attribute("ipaddress").Value == "127.0.0.40");
            var decoders = device.Descendants("decoder").ToList();
            Assert.Equal(3, decoders.Count);
            var shown = decoders.Single(d => d.Element("guid").Value == TestDirectory.Shown.ToString());
            Assert.Equal("Lobby Cam", shown.Element("connectedcamera").Element("name").Value);
            // A monitor with no ConnectedEntity exports the text None in place of a nested camera
            // element.
            Assert.Equal("None", decoders.Single(d => d.Element("guid").Value == TestDirectory.Free.ToString()).Element("connectedcamera").Value);
            // After a finished export no progress file is left, and exactly one completed file
            // exists.
            Assert.Empty(m_folders.New("LantedorForge_progress*.jsonl"));
            Assert.Single(m_folders.New("LantedorForge_completed_*.jsonl"));
        }
    }
}
