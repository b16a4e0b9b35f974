// Example of 046 (Lantedor.StreamManagement), doing what the streaming roles do with it: takes UDP ports from the
// machine-wide port counter here and in a second process (this program started again with --take), writes an
// encrypted stream's grant as XML, answers an RTSP request with an error body and reads it back, and sums the
// bitrates of two received streams in the performance counter.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Net.Streaming.Rtsp;
using Lantedor.Net.Streaming.Rtsp.Client;
using Lantedor.Network;
using Lantedor.StreamManagement;
using Lantedor.StreamManagement.Extensions;
using Lantedor.Video.IO.Metadata;
using Lantedor.VideoSurveillance.Common;

internal static class Program
{
    private static readonly DistributedPortDispenser s_ports = new DistributedPortDispenser(20000, 25000);

    private static IEnumerable<int> Take(int count) => Enumerable.Range(0, count).Select(i => s_ports.GetNextPort(new int[0])).ToList();

    /// <summary>Usage: StreamManagementExample [ports] [RTSP error text] (defaults 3, "Stream not found").</summary>
    private static void Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--take")
        {
            Console.WriteLine(string.Join(" ", Take(int.Parse(args[1]))));
            return;
        }
        var count = args.Length > 0 ? int.Parse(args[0]) : 3;
        Console.WriteLine($"ports taken here: {string.Join(" ", Take(count))}");
        var exe = typeof(Program).Assembly.Location;
        var onWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
        var other = Process.Start(new ProcessStartInfo(onWindows ? exe : "mono", $"{(onWindows ? "" : "\"" + exe + "\" ")}--take {count}") { UseShellExecute = false, RedirectStandardOutput = true });
        Console.WriteLine($"ports taken by process {other.Id}: {other.StandardOutput.ReadToEnd().Trim()}");
        other.WaitForExit();
        Console.WriteLine($"next port here: {s_ports.PeekNextPort()}");

        var frame = new EncryptionKeyFrame { Timestamp = DateTime.UtcNow };
        frame.AddKey(new EncryptionKeyData(Guid.NewGuid(), Guid.NewGuid().ToByteArray()));
        var grant = new EncryptedStreamGranting(new UniqueSource(Guid.NewGuid(), Guid.NewGuid()), "UTC", new Version(1, 0),
            new List<EncryptionKeySequence> { new EncryptionKeySequence(frame.Timestamp, frame.Timestamp.AddHours(1), new List<SerializableEncryptionKeyFrame> { new SerializableEncryptionKeyFrame(frame) }) });
        var xml = new StringWriter();
        new XmlSerializer(typeof(EncryptedStreamGranting)).Serialize(xml, grant);
        Console.WriteLine($"grant: {xml}");

        var response = new RtspResponse();
        response.SerErrorResponseXmlBody(args.Length > 1 ? args[1] : "Stream not found", "");
        Console.WriteLine($"RTSP error body: {response.Body}");
        Console.WriteLine($"read back: {new RtspRequestStatus(404, response.Body).GetErrorDescription()}");

        using (var counter = new StreamingPerformanceCounter())
        {
            counter.Update("camera 1", new BitRate(4000000), null, null);
            counter.Update("camera 2", new BitRate(1500000), null, null);
            Console.WriteLine($"received bitrate over both streams: {counter.IncommingBitRate} bit/s");
        }
    }
}
