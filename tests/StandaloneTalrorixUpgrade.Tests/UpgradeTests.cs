/*
 * Tests the firmware upgrader: a parallel push to several units, the login that must return a
 * cookie before any upload, the multipart body of the upload, and the exit codes of the
 * command-line Main. Units are UnitStandIn servers, or a bare HttpListener, on loopback ports
 * found by FreePort. Each test instance works in its own temp folder, deleted in Dispose, where
 * fw-2.4.bin is written. Firmware fills that file from a Random seeded with the size, so a given
 * size always yields the same bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Program = StandaloneTalrorixUpgrade.Driver.Program;
using Talrorix = Lantedor.Talrorix;
using TalrorixUnit;
using Xunit;

namespace StandaloneTalrorixUpgrade.Tests
{
    public class UpgradeTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "talrorix-" + Guid.NewGuid().ToString("N"));

        public UpgradeTests() => Directory.CreateDirectory(m_folder);

        public void Dispose() => Directory.Delete(m_folder, true);

        /// <summary>
        /// Binding port 0 lets the operating system choose a free loopback port, and stopping the
        /// listener frees it for a unit; a port left unbound, like dead below, refuses connections.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Every call overwrites the same fw-2.4.bin, so a test uses only the most recent firmware
        /// it made.
        /// </summary>
        private string Firmware(int size)
        {
            var bytes = new byte[size];
            new Random(size).NextBytes(bytes);
            string path = Path.Combine(m_folder, "fw-2.4.bin");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public async Task Firmware_is_pushed_to_every_unit_and_a_dead_unit_fails_alone()
        {
            int first = FreePort(), second = FreePort(), dead = FreePort();
            // 9 MiB plus 17 bytes is 9,437,201 bytes, which is one full 8 MiB chunk of 8,388,608
            // bytes followed by a partial chunk of 1,048,593 bytes.
            string firmware = Firmware(9 * 1024 * 1024 + 17); // more than one 8 MiB chunk
            using (var units = new UnitStandIn(Path.Combine(m_folder, "out"), new[] { first, second }))
            {
                // Nothing listens on dead, so its connection fails while the two live units still
                // receive the file.
                var results = await Talrorix.Internals.parallelSendFirmware(new[]
                {
                    Tuple.Create("http://127.0.0.1:" + first, "admin", "talrorix"),
                    Tuple.Create("http://127.0.0.1:" + dead, "admin", "talrorix"),
                    Tuple.Create("http://127.0.0.1:" + second, "admin", "talrorix"),
                }, firmware);

                // The results keep the order in which the units were given, with false only for
                // the dead unit in the middle.
                Assert.Equal(new[] { true, false, true }, results);
                // The first unit's copy is compared byte for byte, which shows the chunks were
                // joined in order; the second unit's copy is only checked to exist.
                Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(Path.Combine(units.UnitFolder(first), "fw-2.4.bin")));
                Assert.True(File.Exists(Path.Combine(units.UnitFolder(second), "fw-2.4.bin")));
            }
        }

        [Fact]
        public async Task A_unit_that_gives_no_authentication_cookie_gets_no_upload()
        {
            int port = FreePort();
            using (var unit = new HttpListener())
            {
                unit.Prefixes.Add("http://127.0.0.1:" + port + "/");
                unit.Start();
                // Answers one request only, the login, with status 200 and no cookie.
                var serving = Task.Run(() =>
                {
                    var context = unit.GetContext(); // the login, answered without a cookie
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                });

                // fileUpload must stop after a login without a cookie and return false; awaiting
                // serving afterwards confirms the login really arrived.
                bool updated = await Talrorix.Internals.fileUpload("admin", "http://127.0.0.1:" + port, "pw", Firmware(10), "application/binary");

                await serving;
                Assert.False(updated);
            }
        }

        [Fact]
        public void Upload_body_is_one_file_part_closed_by_the_boundary()
        {
            string firmware = Firmware(100);
            var body = Talrorix.Internals.FileUploadContents.fileUploadStream(firmware, "application/binary");

            // The content type carries the boundary after the multipart/form-data prefix, and
            // cutting off that prefix leaves the bare boundary that must close the body.
            string boundary = body.Item2.Substring("multipart/form-data; boundary=".Length);
            // TryReadFilePart parses the body the way a unit would and yields the name and bytes
            // of its one file part.
            Assert.True(UnitStandIn.TryReadFilePart(body.Item2, body.Item1.ToArray(), out string name, out byte[] contents));
            Assert.Equal("fw-2.4.bin", name);
            Assert.Equal(File.ReadAllBytes(firmware), contents);
            // A multipart body ends with CRLF, two dashes, the boundary, two more dashes and a
            // final CRLF.
            Assert.EndsWith("\r\n--" + boundary + "--\r\n", System.Text.Encoding.UTF8.GetString(body.Item1.ToArray()));
        }

        [Fact]
        public void Main_reports_through_its_exit_code()
        {
            int port = FreePort();
            string firmware = Firmware(1000);
            string unitsFile = Path.Combine(m_folder, "units.txt");
            // The units file mixes a comment line, a blank line and a unit line; readUnits must
            // skip the first two, drop the URL's trailing slash and keep everything after the user
            // name as the password, spaces included.
            File.WriteAllLines(unitsFile, new[] { "# test unit", "", "http://127.0.0.1:" + port + "/ admin pass word" });

            Assert.Equal(Tuple.Create("http://127.0.0.1:" + port, "admin", "pass word"), Program.readUnits(unitsFile).Single());
            // A single argument gives exit code 2, and so does a firmware path that does not
            // exist.
            Assert.Equal(2, Program.Main(new[] { firmware }));
            Assert.Equal(2, Program.Main(new[] { Path.Combine(m_folder, "missing.bin"), unitsFile }));
            // With no unit listening on the port, the upload fails and Main returns 1.
            Assert.Equal(1, Program.Main(new[] { firmware, unitsFile }));
            using (var unit = new UnitStandIn(Path.Combine(m_folder, "out"), new[] { port }, "admin", "pass word", "10.2.0.0"))
            {
                // With a unit set up for these credentials, every upload succeeds and Main returns
                // 0.
                Assert.Equal(0, Program.Main(new[] { firmware, unitsFile }));
                // The unit's folder is removed so that the next run shows whether anything was
                // uploaded.
                Directory.Delete(unit.UnitFolder(port), true);
                // The same unit with a wrong password makes Main return 1, and no folder is
                // created for the unit.
                File.WriteAllLines(unitsFile, new[] { "http://127.0.0.1:" + port + " admin wrong" });
                Assert.Equal(1, Program.Main(new[] { firmware, unitsFile }));
                Assert.False(Directory.Exists(unit.UnitFolder(port)));
            }
        }
    }
}
