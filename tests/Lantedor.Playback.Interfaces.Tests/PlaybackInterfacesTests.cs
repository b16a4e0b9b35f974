/*
 * Tests value semantics of the playback interface types. These cover Camera equality and ordering,
 * typed id wrappers that keep ids of different kinds apart, the nullable Guid round trip, and a
 * comparer that treats rehydration requests as duplicates when camera and time range match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Playback;
using Lantedor.Playback.Interfaces;
using Lantedor.Playback.Interfaces.CloudArchives;
using Lantedor.Playback.Interfaces.Services;
using Xunit;

public class PlaybackInterfacesTests
{
    /// <summary>
    /// Two camera ids that differ only in their last hex digit; CameraA is expected to sort before
    /// CameraB.
    /// </summary>
    private static readonly GuidId<CameraId> CameraA = (GuidId<CameraId>)new Guid("00000000-0000-0000-0000-00000000000a");
    private static readonly GuidId<CameraId> CameraB = (GuidId<CameraId>)new Guid("00000000-0000-0000-0000-00000000000b");

    [Fact]
    public void Camera_IdentityIsCameraCollectionAndStreamGroup()
    {
        var group = (StringId<StreamGroupId>)"group-1";
        var first = new Camera(group, CameraA, name: "Lobby");
        var renamed = new Camera(group, CameraA, name: "Entrance", videoFeedUrl: (StringId<VideoFeed>)"rtsp://feed");
        var otherGroup = new Camera((StringId<StreamGroupId>)"group-2", CameraA, name: "Lobby");

        // Name and video feed differ, yet the two cameras are equal and hash alike; a different
        // stream group makes them unequal.
        Assert.Equal(first, renamed);
        Assert.Equal(first.GetHashCode(), renamed.GetHashCode());
        Assert.NotEqual(first, otherGroup);
        Assert.False(first.Equals(null));
        // Within one group, sorting puts CameraA's camera first even though it came second in the
        // array.
        Assert.Equal(new[] { "Lobby", "B" }, new[] { new Camera(group, CameraB, name: "B"), first }.OrderBy(c => c).Select(c => c.CameraName));
    }

    [Fact]
    public void TypedIds_CompareByValueWithinTheirKind()
    {
        Assert.Equal(StringId<StreamId>.Empty, default(StringId<StreamId>));
        Assert.Equal("StreamId:", default(StringId<StreamId>).ToString());
        // Any id compares greater than null. Comparing with the same Guid wrapped as another id
        // kind throws, and Equals across kinds is false.
        Assert.Equal(1, CameraA.CompareTo(null));
        Assert.Throws<ArgumentException>(() => CameraA.CompareTo((GuidId<AgentId>)(Guid)CameraA));
        Assert.False(CameraA.Equals((GuidId<AgentId>)(Guid)CameraA));
        // Wrapping a null string throws instead of giving an empty id.
        Assert.Throws<ArgumentNullException>(() => (StringId<KeyId>)(string)null);
    }

    [Fact]
    public void NullableGuidId_KeepsNullThroughTheRoundTrip()
    {
        Assert.Null((Guid?)(GuidId<CameraId>?)(Guid?)null);
    }

    private sealed class Rehydration : IRehydration
    {
        public GuidId<CameraId> CameraId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Note { get; set; }
    }

    [Fact]
    public void RehydrationComparer_MatchesCameraAndTimeRangeOnly()
    {
        var start = new DateTime(2024, 1, 1);
        // The second request repeats the first except for Note, so the set drops it; the third has
        // a longer range and stays.
        var requests = new HashSet<IRehydration>(new RehydrationComparer())
        {
            new Rehydration { CameraId = CameraA, StartTime = start, EndTime = start.AddHours(1), Note = "first" },
            new Rehydration { CameraId = CameraA, StartTime = start, EndTime = start.AddHours(1), Note = "repeat" },
            new Rehydration { CameraId = CameraA, StartTime = start, EndTime = start.AddHours(2) },
        };

        Assert.Equal(2, requests.Count);
        Assert.False(new RehydrationComparer().Equals(requests.First(), null));
    }
}
