using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Xunit;

namespace LorleTro.Tests
{
    public class ServiceConsoleTests
    {
        /// <summary>
        /// Starts LorleTro.exe -console under `script`, collecting its output; running is set once it runs.
        /// With a slave folder it runs in mount and host name namespaces of its own, which the folder's
        /// start.sh sets up before it hands on to `script`.
        /// </summary>
        internal static Process StartConsole(StringBuilder output, ManualResetEventSlim running, string configHome = null, string slaveFolder = null)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorleTro.exe");
            var console = $"-qfec \"mono '{exe}' -console\" /dev/null";
            var start = new ProcessStartInfo(slaveFolder == null ? "script" : "unshare", slaveFolder == null ? console : "-m -u sh start.sh " + console)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = slaveFolder ?? AppDomain.CurrentDomain.BaseDirectory,
            };
            start.EnvironmentVariables["TERM"] = "xterm";
            if (configHome != null) start.EnvironmentVariables["XDG_CONFIG_HOME"] = configHome;
            var process = Process.Start(start);
            process.OutputDataReceived += (s, e) =>
            {
                lock (output) output.AppendLine(e.Data);
                if (e.Data != null && e.Data.Contains("Service running, press F12 to exit")) running.Set();
            };
            process.BeginOutputReadLine();
            return process;
        }

        /// <summary>
        /// TelroToMain reads F12 through Console.KeyAvailable/ReadKey, which under Mono see keys
        /// only on a terminal (with a redirected stdin KeyAvailable stays false). The program
        /// runs under `script`, which gives it a terminal and passes our input to it; F12 is the
        /// xterm sequence ESC [24~.
        /// </summary>
        [Fact]
        public void Console_run_starts_the_service_and_its_web_host_ignores_other_keys_and_stops_on_F12()
        {
            var output = new StringBuilder();
            var running = new ManualResetEventSlim();
            // The output grows on the reader thread, so it is read under the same lock.
            Func<string> text = () => { lock (output) return output.ToString(); };
            using (var process = StartConsole(output, running))
            {
                try
                {
                    Assert.True(running.Wait(TimeSpan.FromSeconds(90)), "no \"Service running\": " + text());

                    using (var client = new HttpClient())
                    {
                        var answer = client.GetAsync("http://localhost:4594/api/v1/Proxy/IsLocal").Result;
                        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
                    }

                    process.StandardInput.Write("x");
                    process.StandardInput.Flush();
                    Assert.False(process.WaitForExit(2000), "a key other than F12 stopped the service");

                    process.StandardInput.Write("\u001b[24~");
                    process.StandardInput.Flush();
                    Assert.True(process.WaitForExit(60000), "F12 did not stop the service: " + text());
                    Assert.Equal(0, process.ExitCode);
                }
                finally
                {
                    if (!process.HasExited) process.Kill();
                }
            }
        }
    }
}
