/*
 * Describes one camera as a serializable value whose identity is the triple of camera ID,
 * collection ID and stream group ID. Equality, hashing and ordering use only these three fields.
 * Name, time zone, feed IDs, URLs and camera type are carried along as payload. Most properties
 * are get-only and set once by the constructor, whose parameters all have defaults.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.Playback.Interfaces.CloudArchives;
using Lantedor.Playback.Interfaces.OmnicastMediaServices;

namespace Lantedor.Playback.Interfaces
{
    [DataContract]
    public class Camera : IEquatable<Camera>, IComparable<Camera>
    {
        [DataMember]
        public GuidId<CameraId> CameraId { get; }

        [DataMember]
        public GuidId<CollectionId> CollectionId { get; }

        [DataMember]
        public GuidId<ManagedArchiverCameraId> ManagedArchiverCameraId { get; }

        [DataMember]
        public StringId<StreamGroupId> StreamGroupId { get; }

        [DataMember]
        public StringId<TimeZoneId> TimeZone { get; }

        [DataMember]
        public string CameraName { get; }

        [DataMember]
        public GuidId<VideoFeed> VideoFeedId { get; }

        [DataMember]
        public GuidId<VideoFeed> PPVideoFeedId { get; }

        [DataMember]
        public StringId<VideoFeed> VideoFeedUrl { get; }

        /// <summary>
        /// VideoPlaybackUrl and ExtendedCameraType are the only properties with setters, so they
        /// can change after construction without affecting equality or hash.
        /// </summary>
        [DataMember]
        public StringId<VideoPlayback> VideoPlaybackUrl { get; set; }

        [DataMember]
        public CameraTypeV2? ExtendedCameraType { get; set; }

        /// <summary>
        /// Parameter order differs from property order, the name defaults to an empty string, and
        /// two parameters share the GuidId&lt;VideoFeed&gt; type, so named arguments keep them from
        /// being swapped.
        /// </summary>
        public Camera(
            StringId<StreamGroupId> streamGroupId = default,
            GuidId<CameraId> cameraId = default,
            GuidId<CollectionId> collectionId = default,
            StringId<TimeZoneId> timeZone = default,
            GuidId<ManagedArchiverCameraId> managedArchiverCameraId = default,
            string name = "",
            GuidId<VideoFeed> videoFeedId = default,
            StringId<VideoFeed> videoFeedUrl = default,
            StringId<VideoPlayback> videoPlaybackUrl = default,
            CameraTypeV2? extendedCameraType = default,
            GuidId<VideoFeed> ppVideoFeedId = default)
        {
            StreamGroupId = streamGroupId;
            CameraId = cameraId;
            CollectionId = collectionId;
            TimeZone = timeZone;
            ManagedArchiverCameraId = managedArchiverCameraId;
            CameraName = name;
            VideoFeedId = videoFeedId;
            PPVideoFeedId = ppVideoFeedId;
            VideoFeedUrl = videoFeedUrl;
            VideoPlaybackUrl = videoPlaybackUrl;
            ExtendedCameraType = extendedCameraType;
        }

        /// <summary>
        /// Orders by camera ID, then collection ID, then stream group ID, returning the first
        /// non-zero comparison.
        /// </summary>
        public int CompareTo(Camera other)
        {
            var result = CameraId.CompareTo(other.CameraId);
            if (result != 0)
                return result;

            result = CollectionId.CompareTo(other.CollectionId);
            if (result != 0)
                return result;

            return StreamGroupId.CompareTo(other.StreamGroupId);
        }

        /// <summary>
        /// Uses the same three keys as CompareTo, so two cameras that differ only in name or feed
        /// are equal; a null other gives false.
        /// </summary>
        public bool Equals(Camera other)
        {
            return !(other is null) && CameraId == other.CameraId && CollectionId.Equals(other.CollectionId)
                                              && StreamGroupId.Equals(other.StreamGroupId);
        }

        /// <summary>
        /// Hashes exactly the fields Equals compares, so equal cameras always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (CameraId, CollectionId, StreamGroupId).GetHashCode();
        }

        /// <summary>
        /// Omits the collection ID, so two unequal cameras can print the same text.
        /// </summary>
        public override string ToString()
        {
            return $"{CameraId}, {StreamGroupId}, {VideoFeedId}, {PPVideoFeedId}, {CameraName}, {VideoFeedUrl}, {VideoPlaybackUrl}";
        }
    }
}
