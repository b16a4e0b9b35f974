/*
 * Runs the console program's Main by reflection inside the test process, with
 * DirectoryData.Current set to a small directory. That directory holds two cameras on one encoder
 * and three monitors on one decoder. Shown's name holds its camera, Named is connected to Lobby
 * under a plain WF name, and Free has no camera. Each test runs in its own temporary working
 * folder, so the files the program writes can be found by pattern. Tests check the console text,
 * the written files or the entities changed in memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Xunit;

namespace EntityManipulationConsole.Tests
{
    /// <summary>Runs the program's Main against an SDK directory given in process, one switch a test.</summary>
    public class ProgramTests : IDisposable
    {
        private static readonly Guid Lobby = Guid.NewGuid(), Dock = Guid.NewGuid();
        private static readonly Guid Shown = Guid.NewGuid(), Named = Guid.NewGuid(), Free = Guid.NewGuid();
        /// <summary>
        /// xUnit builds one instance per test, so each test gets a new folder and never sees
        /// another test's output files.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "emc-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so that Dispose can restore the working folder the constructor replaces.
        /// </summary>
        private readonly string m_oldFolder = Environment.CurrentDirectory;
        private readonly DirectoryData m_directory = new DirectoryData();

        public ProgramTests()
        {
            Directory.CreateDirectory(m_folder);
            // The program writes its result files into the current directory, which the tests then
            // search.
            Environment.CurrentDirectory = m_folder;
            m_directory.Users.Add(new DirectoryUser { Name = "op", Password = "pw" });
            var encoder = m_directory.Add(new VideoUnit { Name = "Encoder", IPAddress = "127.0.0.1", Manufacturer = "Northwind" });
            var decoder = m_directory.Add(new VideoUnit { Name = "Decoder", IPAddress = "127.0.0.2" });
            m_directory.Add(new Camera { Guid = Lobby, Name = "Lobby Cam", Unit = encoder.Guid, Model = "Dome", Resolution = "1920x1080", BitRate = 4000 });
            m_directory.Add(new Camera { Guid = Dock, Name = "Dock Cam", Unit = encoder.Guid, Model = "Bullet", Resolution = "1280x720" });
            m_directory.Add(new AnalogMonitor { Guid = Shown, Name = "VD - Lobby Cam - WF101-5001", Unit = decoder.Guid, ConnectedEntity = Lobby, UdpPort = 5001 });
            m_directory.Add(new AnalogMonitor { Guid = Named, Name = "WF102 - Analog monitor - 2", Unit = decoder.Guid, ConnectedEntity = Lobby, UdpPort = 5002 });
            m_directory.Add(new AnalogMonitor { Guid = Free, Name = "WF103 - Analog monitor - 3", Unit = decoder.Guid, UdpPort = 5003 });
            // Set only once every entity has been added.
            DirectoryData.Current = m_directory;
        }

        public void Dispose()
        {
            // The directory is cleared and the old working folder restored before the temporary
            // folder is deleted, along with everything the program wrote there.
            DirectoryData.Current = null;
            Environment.CurrentDirectory = m_oldFolder;
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Collects standard output and error in one writer and puts the logon switches for op in
        /// front of the test's switches. It then calls the program's entry point and returns the
        /// exit code with everything printed. DataLister only serves to find the assembly. The
        /// finally block restores the console even when Main throws, so later tests still print.
        /// </summary>
        private (int Code, string Output) Run(params string[] args)
        {
            var output = new StringWriter();
            var oldOut = Console.Out;
            var oldError = Console.Error;
            Console.SetOut(output);
            Console.SetError(output);
            try
            {
                var all = new[] { "-u", "op", "-p", "pw", "-h", "localhost" }.Concat(args).ToArray();
                var code = (int)typeof(BrataVik.DataLister).Assembly.EntryPoint.Invoke(null, new object[] { all });
                return (code, output.ToString());
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetError(oldError);
            }
        }

        /// <summary>
        /// Reads the live entity from this test's directory, so the program's renames and
        /// associations show up here.
        /// </summary>
        private AnalogMonitor Monitor(Guid guid) => (AnalogMonitor)m_directory.Find(guid);

        [Theory]
        [InlineData("-a", "Monitor Name: WF103 - Analog monitor - 3")]
        [InlineData("--connectedentities", "Camera Name: Lobby Cam")]
        [InlineData("-c", "Camera Name: Dock Cam")]
        [InlineData("--cameraunit", "Camera Name: Dock Cam")]
        [InlineData("-e", "Monitor Name: VD - Lobby Cam - WF101-5001")]
        public void ListingSwitchesListTheDirectorysEntities(string option, string expected)
        {
            var (code, output) = Run(option);

            Assert.Equal(0, code);
            Assert.Contains(expected, output);
        }

        [Fact]
        public void AnalogListDoesNotListTheConnectedCameras()
        {
            // -a only lists monitors; the camera-attribute pass does not run for it.
            Assert.DoesNotContain("Fetching Camera Attributes", Run("-a").Output);
        }

        [Fact]
        public void LicenseShowsTheCertificateAndTheRequestedSdk()
        {
            var (_, output) = Run("-l", "--democert", "--sdk", "5.12");

            Assert.Contains("Client Certificate: DEMO", output);
            Assert.Contains("SDK Version Requested: 5.12", output);
        }

        [Fact]
        public void CompareNamesSortsDecodersByWhetherTheirNameHoldsTheCamerasName()
        {
            // Shown's name holds "Lobby Cam" and it shows Lobby, so it counts as matched. Named
            // shows Lobby but its name lacks it, so it is mismatched. Free shows nothing, so it
            // counts as no_camera.
            Run("--comparenames");

            var summary = XDocument.Load(Directory.GetFiles(m_folder, "CompareNames_*.xml").Single()).Root.Element("summary");
            Assert.Equal("1", summary.Attribute("matched").Value);
            Assert.Equal("1", summary.Attribute("mismatched").Value);
            Assert.Equal("1", summary.Attribute("no_camera").Value);
        }

        [Fact]
        public void ForgePrintsOneInputPerDecoderWithItsCamerasResolution()
        {
            var output = Run("-f").Output;

            // Splitting at "<input " and counting the gaps gives one input per monitor, three
            // here. The Lobby camera's 1920x1080 appears as a size.
            Assert.Equal(3, output.Split(new[] { "<input " }, StringSplitOptions.None).Length - 1);
            Assert.Contains("size=\"1920x1080\"", output);
        }

        [Fact]
        public void NestedWritesTheDecodersWithTheirConnectedCameras()
        {
            Run("-n");

            var xml = File.ReadAllText(Directory.GetFiles(m_folder, "ProcessSecurityCenterData_*.xml").Single());
            Assert.Contains("Lobby Cam", xml);
            Assert.Contains("WF103 - Analog monitor - 3", xml);
        }

        [Fact]
        public void NestedWithJsonWritesJsonInsteadOfXml()
        {
            Run("-n", "-j");

            Assert.Empty(Directory.GetFiles(m_folder, "ProcessSecurityCenterData_*.xml"));
            var json = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Directory.GetFiles(m_folder, "ProcessSecurityCenterData_*.json").Single()));
            // Three decoders for the three monitors, and the two cameras Lobby and Dock.
            Assert.Equal(3, json["decoders"].Count());
            Assert.Equal(2, json["cameras"].Count());
        }

        [Fact]
        public void AssociateMonitorsOnlyPreviewsTheNames()
        {
            var output = Run("--associatemonitors").Output;

            // The preview line reads old name -> camera name - WF number - UDP port. The entity
            // still keeps its old name, because this switch only previews.
            Assert.Contains("WF102 - Analog monitor - 2 -> Lobby Cam - WF102-5002", output);
            Assert.Equal("WF102 - Analog monitor - 2", Monitor(Named).Name);
        }

        [Fact]
        public void AssociateMonitorsEvenNamesWfMonitorsAfterTheCamerasInTurn()
        {
            Run("--associatemonitorseven");

            // Shown already carries a VD camera name and is left alone. The two WF monitors take
            // the cameras in order: WF102 gets Lobby Cam with port 5002 and WF103 gets Dock Cam
            // with port 5003, though Free has no connected camera. The old name is kept at the
            // start of the description.
            Assert.Equal("VD - Lobby Cam - WF101-5001", Monitor(Shown).Name);
            Assert.Equal("Lobby Cam - WF102-5002", Monitor(Named).Name);
            Assert.Equal("Dock Cam - WF103-5003", Monitor(Free).Name);
            Assert.StartsWith("WF102 - Analog monitor - 2 - ", Monitor(Named).Description);
        }

        [Theory]
        [InlineData("-r", "Applied")]
        [InlineData("--applyassociations", "Applied")]
        [InlineData("--reassociate", "Reassociated")]
        public void AssociationSwitchesShowEachConnectedCameraAgain(string option, string verb)
        {
            var output = Run(option).Output;

            // Two associations are counted because Shown and Named are connected to Lobby. Free
            // has none and stays Guid.Empty, and it is counted neither as applied nor as failed.
            Assert.Contains($"{verb}: WF102 - Analog monitor - 2 -> Lobby Cam", output);
            Assert.Contains("Done: 2 association(s) applied, 0 failed.", output);
            Assert.Equal(Lobby, Monitor(Named).ConnectedEntity);
            Assert.Equal(Guid.Empty, Monitor(Free).ConnectedEntity);
        }

        /// <summary>
        /// The empty InlineData passes an empty array, so Main gets no switches at all.
        /// </summary>
        [Theory]
        [InlineData("--bogus")]
        [InlineData("--help")]
        [InlineData()]
        public void BadOrMissingSwitchPrintsTheHelp(params string[] args)
        {
            var output = new StringWriter();
            var oldOut = Console.Out;
            var oldError = Console.Error;
            Console.SetOut(output);
            Console.SetError(output);
            try
            {
                // Unlike Run, no logon switches are added here. Exit code 1 and the missing Logon:
                // line show that the program prints the help and stops before connecting.
                Assert.Equal(1, (int)typeof(BrataVik.DataLister).Assembly.EntryPoint.Invoke(null, new object[] { args }));
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetError(oldError);
            }
            Assert.Contains("Generate a list of all Analog Monitors.", output.ToString());
            Assert.DoesNotContain("Logon:", output.ToString());
        }
    }
}
