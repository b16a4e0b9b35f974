using System;
using System.Collections.Generic;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Synergis.Common.Interfaces.Export
{
    /// <summary>
    /// Represents an archive source for exporting.
    /// </summary>
    public interface IArchiveSource
    {
        /// <summary>
        /// Gets the archive source owner.
        /// </summary>
        Guid ArchiveSourceOwner { get; }

        /// <summary>
        /// List of archive sources that this archive source can query as part of the exporting. ( Redundancy, Pre-record, etc. )
        /// </summary>
        List<Guid> QueryableArchiveSources { get; }

        /// <summary>
        /// Playback sources
        /// </summary>
        IList<PlaybackSourceSelection> PlaybackSources { get; }
    }
}
