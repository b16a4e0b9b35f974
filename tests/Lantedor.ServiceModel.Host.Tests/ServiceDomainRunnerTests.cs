/*
 * Runs the service host executable as a child process, the way its parent would. The start record
 * goes in through standard input or an environment variable, and the domain name plus one more
 * argument go on the command line. The test then reads back the exit code and the combined output.
 * Each test builds a valid record with StartData, breaks one part of the input, and checks that
 * the host ends with the matching ProcessExitCodes value and log text. Exit codes pass through
 * Code so the same expectations hold on Windows and Unix.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Lantedor.ServiceModel.Host.Tests
{
    /// <summary>Starts the host exe as its parent process would, and reads its exit code.</summary>
    public class ServiceDomainRunnerTests
    {
        private static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The parent process id is the only field that varies; tests pass the id of a process that
        /// has already ended.
        /// </summary>
        private static string StartData(int parentProcessId) => new ServiceDomainInitializationData
        {
            ServerId = Guid.NewGuid(),
            HostEndpoint = "net.pipe://localhost/host",
            ServiceDomainId = "Domain,1",
            LoadingStrategy = "Default",
            IntegrityLevel = "Medium",
            WritePipe = "pipe-w",
            ReadPipe = "pipe-r",
            ParentProcessId = parentProcessId,
        }.SerializeToString();

        /// <summary>A process id that no running process has: that of a process that has ended.</summary>
        private static int EndedProcessId()
        {
            // Starting a trivial process and waiting for it gives an id that was valid moments ago
            // but now belongs to no running process; this needs /bin/true to exist.
            using (var p = Process.Start(new ProcessStartInfo("/bin/true") { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.Id;
            }
        }

        private static (int ExitCode, string Output) RunHost(string exeDir, string stdin, string envData, params string[] args)
        {
            string exe = Path.Combine(exeDir, "Lantedor.ServiceModel.Host.exe");
            // A non-null Mono.Runtime type means the tests run under Mono, so the exe is launched
            // through the mono command with its path quoted.
            bool mono = Type.GetType("Mono.Runtime") != null;
            string arguments = string.Join(" ", args);
            var info = new ProcessStartInfo(mono ? "mono" : exe, mono ? $"\"{exe}\" {arguments}" : arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // An empty value is set when envData is null, so a value inherited from the test
            // process never reaches the host.
            info.EnvironmentVariables[EntryPoint.SubprocessStartupDataEnvKey] = envData ?? "";
            using (var process = Process.Start(info))
            {
                // Both output streams are drained in the background before stdin is written, so a
                // host that fills a pipe cannot stall while the test waits on it.
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                if (stdin != null)
                    process.StandardInput.Write(stdin);
                // Closing standard input ends the record; in the first test it is also the parent
                // closing the input that the host is expected to end on.
                process.StandardInput.Close();
                // A 30-second limit turns a hung host into a failed assertion instead of a hung
                // test; ExitCode is read only after the process has exited.
                Assert.True(process.WaitForExit(30000), "host did not exit");
                return (process.ExitCode, output.Result + error.Result);
            }
        }

        /// <summary>
        /// Unix reports only the low 8 bits of an exit code, so an enum value of 258 would arrive
        /// as 2; Windows keeps the full value.
        /// </summary>
        private static int Code(ProcessExitCodes code)
            => Environment.OSVersion.Platform == PlatformID.Unix ? (int)code & 0xFF : (int)code;

        [Fact]
        public void Domain_starts_from_stdin_data_and_ends_when_the_parent_closes_the_input()
        {
            // The domain name is quoted so it reaches the host as a single argument, giving the
            // two arguments the host accepts.
            var (exitCode, output) = RunHost(BinDir, StartData(EndedProcessId()), null, "\"Domain,1\"", "1");

            Assert.Equal(Code(ProcessExitCodes.ParentProcessExit), exitCode);
            Assert.Contains("Service domain 'Domain,1' loaded", output);
            Assert.Contains("Service domain 'Domain,1' disposed", output);
        }

        [Fact]
        public void Wrong_argument_count_ends_with_BadArguments()
        {
            var (exitCode, output) = RunHost(BinDir, StartData(EndedProcessId()), null, "Domain1");

            Assert.Equal(Code(ProcessExitCodes.BadArguments), exitCode);
            Assert.Contains("Invalid start parameters count: 1", output);
        }

        [Fact]
        public void Bad_or_missing_start_data_ends_with_BadStartup()
        {
            string good = StartData(EndedProcessId());
            string[] fields = good.TrimEnd('\n').Split(',');

            // Not Base64 where the host endpoint must be, given through the variable (which wins over stdin).
            fields[1] = "not*base64";
            // The edited fields array is reused in the next case, so the four-field record also
            // carries the bad second field.
            Assert.Equal(Code(ProcessExitCodes.BadStartup), RunHost(BinDir, good, string.Join(",", fields), "D", "1").ExitCode);

            // A record with fewer than eight fields.
            Assert.Equal(Code(ProcessExitCodes.BadStartup), RunHost(BinDir, string.Join(",", fields, 0, 4) + "\n", null, "D", "1").ExitCode);

            // A blank pipe name fails the consistency check.
            fields = good.TrimEnd('\n').Split(',');
            // Index 5 is where the serialized record holds WritePipe, as the expected message
            // confirms.
            fields[5] = "";
            var (exitCode, output) = RunHost(BinDir, string.Join(",", fields) + "\n", null, "D", "1");
            Assert.Equal(Code(ProcessExitCodes.BadStartup), exitCode);
            Assert.Contains("WritePipe was not set", output);

            // Standard input closed before any line.
            Assert.Equal(Code(ProcessExitCodes.BadStartup), RunHost(BinDir, "", null, "D", "1").ExitCode);
        }

        [Fact]
        public void Missing_publishing_assembly_ends_with_BadInitialize()
        {
            // A folder named with a fresh Guid keeps parallel runs from sharing files.
            string dir = Path.Combine(Path.GetTempPath(), "svchost-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // Only the host exe and two libraries are copied, so the publishing assembly the
                // host needs to initialize is absent.
                foreach (var file in new[] { "Lantedor.ServiceModel.Host.exe", "Lantedor.Host.dll", "Lantedor.Diagnostics.Logging.dll" })
                    File.Copy(Path.Combine(BinDir, file), Path.Combine(dir, file));

                var (exitCode, output) = RunHost(dir, StartData(EndedProcessId()), null, "D", "1");

                Assert.Equal(Code(ProcessExitCodes.BadInitialize), exitCode);
                Assert.Contains("Lantedor.ServiceModel.Publishing", output);
            }
            finally
            {
                // Deleting recursively in finally removes the folder and its copies even when an
                // assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
