// Stand-in for the host platform's network capture library: each capture is a tcpdump process (Debian's tcpdump)
// writing a ring of files of the configured size into the output folder, ended at the time limit or by StopCapture.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace Lantedor.Network.NetworkCapture
{
    public class CaptureService : IDisposable
    {
        private readonly Dictionary<string, Process> m_captures = new Dictionary<string, Process>();

        public void StartCapture(string id, CaptureConfig config)
        {
            StopCapture(id);
            Directory.CreateDirectory(config.OutputFolder);
            config.CurrentCaptureFile = Path.Combine(config.OutputFolder, "capture.pcap");
            string arguments = $"-i {InterfaceName(config.InterfaceMACAddress)} -w \"{config.CurrentCaptureFile}\" -C {Math.Max(1, config.SizeLimit.TotalMegs)} " +
                $"-W {Math.Max(1, config.RingBufferSize)} -G {(long)config.TimeLimit.TotalSeconds} {config.CaptureFilter?.CaptureExpression}";
            var process = Process.Start(new ProcessStartInfo("tcpdump", arguments) { UseShellExecute = false, RedirectStandardError = true });
            lock (m_captures)
                m_captures[id] = process;
        }

        public void StopCapture(string id)
        {
            Process process;
            lock (m_captures)
            {
                if (!m_captures.TryGetValue(id, out process))
                    return;
                m_captures.Remove(id);
            }
            if (!process.HasExited)
                process.Kill();
            process.Dispose();
        }

        public void Dispose()
        {
            string[] ids;
            lock (m_captures)
                ids = m_captures.Keys.ToArray();
            foreach (string id in ids)
                StopCapture(id);
        }

        private static string InterfaceName(PhysicalAddress mac)
        {
            var adapter = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => mac != null && n.GetPhysicalAddress().Equals(mac));
            return adapter?.Name ?? "any";
        }
    }
}
