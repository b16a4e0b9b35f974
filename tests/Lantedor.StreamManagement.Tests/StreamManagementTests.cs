/*
 * Tests stream-management parts that keep shared or serialized state. These are an integer and
 * port allocator whose counter lives in a named memory map shared across processes, encrypted
 * stream grantings that must survive an XML round trip, RTSP error bodies, and a bit-rate counter.
 * Each allocator test creates its own map under a unique name, and Dispose deletes the backing
 * files. The cross-process test launches a helper program that pulls from the same map and prints
 * what it got. The other classes build objects, serialize or parse them, and compare the results.
 */
using System;
using System.Collections.Concurrent;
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
using Xunit;

public class InterProcessIntAllocatorTests : IDisposable
{
    /// <summary>
    /// Every map name a test creates is recorded here so Dispose can remove its backing file.
    /// </summary>
    private readonly List<string> m_mapNames = new List<string>();

    private string NewMapName()
    {
        // A new Guid in every name keeps tests from sharing one counter.
        m_mapNames.Add("com.lantedor.tests." + Guid.NewGuid().ToString("N"));
        return m_mapNames.Last();
    }

    // Off Windows each map is a file in /dev/shm (or the temp folder); the allocator's static MiscRange makes one too.
    public void Dispose()
    {
        // Each name is tried in both folders because either may hold it; File.Delete does nothing
        // for a file that does not exist.
        foreach (var name in m_mapNames.Append("com.lantedor.SeaOtters.test_allocator"))
            foreach (var folder in new[] { "/dev/shm", Path.GetTempPath() })
                File.Delete(Path.Combine(folder, name));
    }

    private static int[] PullInOtherProcess(string mapName, ushort min, ushort max, int count)
    {
        // CodeBase gives the assembly's original location, so Puller.exe is looked for beside the
        // test binaries.
        var exe = Path.Combine(Path.GetDirectoryName(new Uri(typeof(InterProcessIntAllocatorTests).Assembly.CodeBase).LocalPath), "Puller.exe");
        var onWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
        var info = new ProcessStartInfo(onWindows ? exe : "mono", (onWindows ? "" : "\"" + exe + "\" ") + $"{mapName} {min} {max} {count}")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using (var process = Process.Start(info))
        {
            // Standard error is read in the background while standard output is read to the end,
            // so neither pipe can fill and stall the helper.
            var errors = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, errors.Result);
            // The helper prints one number per line; splitting on both line-end characters and
            // dropping empty entries handles either line ending.
            return output.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }
    }

    [Fact]
    public void Allocator_SharesItsCounterWithAnotherProcess()
    {
        var mapName = NewMapName();
        // Trace: this process pulls 30000, the helper pulls 30001 and 30002 from the same map, and
        // this allocator then sees 30003, so the counter is shared across processes. Peek returns
        // that value without advancing, and the next Pull returns the same value.
        var allocator = new InterProcessIntAllocator(mapName, 30000, 30100);

        Assert.Equal(30000, allocator.Pull());
        Assert.Equal(new[] { 30001, 30002 }, PullInOtherProcess(mapName, 30000, 30100, 2));
        Assert.Equal(30003, allocator.Peek());
        Assert.Equal(30003, allocator.Pull());
    }

    [Fact]
    public void PullRange_WrapsToMinimumWhenTheRangeWouldPassTheMaximum()
    {
        // The range 100 to 104 holds five values. After 100–102, a second block of three would
        // need 103–105 and pass 104, so it restarts at 100. The next two values, 103–104, end
        // exactly at the maximum. A request for five and a minimum above the maximum are both
        // rejected.
        var allocator = new InterProcessIntAllocator(NewMapName(), 100, 104);

        Assert.Equal(new ushort[] { 100, 101, 102 }, allocator.PullRange(3));
        Assert.Equal(new ushort[] { 100, 101, 102 }, allocator.PullRange(3));
        Assert.Equal(new ushort[] { 103, 104 }, allocator.PullRange(2));
        Assert.Throws<ArgumentException>(() => allocator.PullRange(5));
        Assert.Throws<ArgumentOutOfRangeException>(() => allocator.UpdateRange(10, 5));
    }

    [Fact]
    public void PortDispenser_SkipsExcludedPorts()
    {
        // 41000 is excluded, so 41001 is handed out; 41002 is then seen without being taken. A
        // dispenser whose minimum equals its maximum is rejected by its constructor.
        var dispenser = new DistributedPortDispenser(41000, 41010, NewMapName());

        Assert.Equal(41001, dispenser.GetNextPort(new[] { 41000 }));
        Assert.Equal(41002, dispenser.PeekNextPort());
        Assert.Throws<ArgumentException>(() => new DistributedPortDispenser(41000, 41000));
    }
}

public class StreamGrantingTests
{
    [Fact]
    public void Granting_RoundTripsThroughCompactXml()
    {
        var frame = new EncryptionKeyFrame { Timestamp = new DateTime(2024, 5, 1, 10, 0, 0, 500) };
        frame.AddKey(new EncryptionKeyData(Guid.NewGuid(), new byte[] { 1, 2, 3, 4 }));
        var sequence = new EncryptionKeySequence(new DateTime(2024, 5, 1, 10, 0, 0), new DateTime(2024, 5, 1, 11, 0, 0),
            new List<SerializableEncryptionKeyFrame> { new SerializableEncryptionKeyFrame(frame) });
        var granting = new EncryptedStreamGranting(new UniqueSource(Guid.NewGuid(), Guid.NewGuid()), "Eastern Standard Time", new Version(1, 2), new List<EncryptionKeySequence> { sequence });

        var serializer = new XmlSerializer(typeof(EncryptedStreamGranting));
        var writer = new StringWriter();
        serializer.Serialize(writer, granting);
        var loaded = (EncryptedStreamGranting)serializer.Deserialize(new StringReader(writer.ToString()));

        // The raw XML must use the short root name ESG, not the class name.
        Assert.Contains("<ESG", writer.ToString());
        Assert.Equal(granting, loaded);
        // The key bytes are checked through the full nesting of sequence, frame and key, not only
        // through granting equality.
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, loaded.EncryptionKeySequences[0].SerializableEncryptionKeyFrames[0].EncryptionKeyFrame.EncryptionKeys.Single().Key);
    }

    [Fact]
    public void Sequence_KeepsEachFramesKeysThroughXml()
    {
        var frames = new[] { 1, 2 }.Select(i =>
        {
            // Each frame's minute and its one-byte key come from i, so the loaded frames must keep
            // the order 1 then 2.
            var frame = new EncryptionKeyFrame { Timestamp = new DateTime(2024, 5, 1, 10, i, 0) };
            frame.AddKey(new EncryptionKeyData(Guid.NewGuid(), new[] { (byte)i }));
            return new SerializableEncryptionKeyFrame(frame);
        }).ToList();
        var serializer = new XmlSerializer(typeof(EncryptionKeySequence));
        var writer = new StringWriter();
        serializer.Serialize(writer, new EncryptionKeySequence(new DateTime(2024, 5, 1, 10, 0, 0), new DateTime(2024, 5, 1, 11, 0, 0), frames));

        var loaded = (EncryptionKeySequence)serializer.Deserialize(new StringReader(writer.ToString()));

        Assert.Equal(new byte[][] { new byte[] { 1 }, new byte[] { 2 } }, loaded.SerializableEncryptionKeyFrames.Select(f => f.EncryptionKeyFrame.EncryptionKeys.Single().Key));
    }

    [Fact]
    public void Grantings_WithoutSourceAreEqualAndHashAlike()
    {
        // A default granting has no source; equality and hashing must both handle that case and
        // agree.
        var granting = new EncryptedStreamGranting();

        Assert.Equal(granting, new EncryptedStreamGranting());
        Assert.Equal(granting.GetHashCode(), new EncryptedStreamGranting().GetHashCode());
    }
}

public class RtspErrorTests
{
    [Fact]
    public void ErrorBody_WrittenByResponseIsReadBackFromStatus()
    {
        var response = new RtspResponse();
        // The second argument is left empty; only the description is read back.
        response.SerErrorResponseXmlBody("Stream not found", "");

        Assert.Equal("Stream not found", new RtspRequestStatus(404, response.Body).GetErrorDescription());
        // The parser fills its two out values from the description and fed attributes.
        Assert.True(new RtspRequestStatus(404, "<Error description=\"x\" fed=\"North\"/>").ParseRtspErrorMessage(out var description, out var federation));
        Assert.Equal(("x", "North"), (description, federation));
        // A body that is not XML is returned unchanged as the description.
        Assert.Equal("plain text", new RtspRequestStatus(500, "plain text").GetErrorDescription());
    }
}

public class StreamingPerformanceCounterTests
{
    [Fact]
    public void Update_PublishesTheSumOverAllStreams()
    {
        using (var counter = new StreamingPerformanceCounter())
        {
            // Trace: stream a reports 1000, b reports 500, then a reports 2000. The total is 2500,
            // not 3500, because each stream's newest rate replaces its earlier one before the sum.
            counter.Update("a", new BitRate(1000), null, null);
            counter.Update("b", new BitRate(500), null, null);
            counter.Update("a", new BitRate(2000), null, null);

            Assert.Equal(2500, counter.IncommingBitRate);
        }
    }
}
