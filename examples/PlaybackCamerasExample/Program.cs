// Example of 036 (Lantedor.Playback.Interfaces): reads cameras, rehydration requests and bearer tokens from a file,
// as a playback agent gets them from its cloud archive, and prints the distinct cameras in order, the distinct
// rehydration requests and when each token expires.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Lantedor.Playback;
using Lantedor.Playback.Interfaces;
using Lantedor.Playback.Interfaces.Cloud;
using Lantedor.Playback.Interfaces.CloudArchives;
using Lantedor.Playback.Interfaces.Services;

internal static class Program
{
    /// <summary>A rehydration request as the agent receives it.</summary>
    private sealed class Rehydration : IRehydration
    {
        public GuidId<CameraId> CameraId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }

    /// <summary>Usage: PlaybackCamerasExample &lt;file&gt; (lines: camera, rehydrate, token; see cameras.txt).</summary>
    private static void Main(string[] args)
    {
        var cameras = new HashSet<Camera>();
        var rehydrations = new HashSet<IRehydration>(new RehydrationComparer());
        var tokens = new List<ExpiringItem<StringId<BearerToken>>>();
        foreach (var fields in File.ReadLines(args[0]).Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split(new[] { ' ' }, 4)))
        {
            if (fields[0] == "camera")
                cameras.Add(new Camera((StringId<StreamGroupId>)fields[1], (GuidId<CameraId>)Guid.Parse(fields[2]), name: fields[3]));
            else if (fields[0] == "rehydrate")
                rehydrations.Add(new Rehydration { CameraId = (GuidId<CameraId>)Guid.Parse(fields[1]), StartTime = DateTime.Parse(fields[2], CultureInfo.InvariantCulture), EndTime = DateTime.Parse(fields[3], CultureInfo.InvariantCulture) });
            else if (fields[0] == "token")
                tokens.Add(ExpiringItem.Build((StringId<BearerToken>)fields[1], TimeSpan.Parse(fields[2], CultureInfo.InvariantCulture)));
        }

        Console.WriteLine($"{cameras.Count} distinct cameras (the first name read is kept):");
        foreach (var camera in cameras.OrderBy(c => c))
            Console.WriteLine($"  {camera}");
        Console.WriteLine($"{rehydrations.Count} distinct rehydration requests:");
        foreach (var request in rehydrations)
            Console.WriteLine($"  {request.CameraId} {request.StartTime:s} - {request.EndTime:s}");
        foreach (var (token, lifetime) in tokens)
            Console.WriteLine($"{token} expires at {DateTime.UtcNow + lifetime:s}Z");
    }
}
