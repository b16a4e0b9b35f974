using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Content of a sequence
    /// </summary>
    public interface ISequenceContent : ISequenceableContent, ITileContentGroup
    {
        /// <summary>
        /// Gets the GUID of the camera sequence
        /// </summary>
        Guid EntityGuid { get; }

        /// <summary>
        /// Log event when a sequence starts playback videos. 
        /// MUST NOT be call on stop.
        /// </summary>
        void LogActivity(Guid activityType);
    }
}
