using System;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Workspace;

namespace Lantedor.Sentinel.Common.Interfaces.Video
{
    /// <summary>
    /// Shows information for one video content and lets the host close the window through
    /// CloseRequested.
    /// </summary>
    public interface IVideoInfosCtl : IWorkspaceExtension, IDisposable
    {
        /// <summary>
        /// Tile / Video content from which we should display information
        /// </summary>
        IVideoContent VideoContent { get; set; }

        /// <summary>
        /// Invoked when something wants to close the VideoInformation window
        /// </summary>
        event EventHandler CloseRequested;
    }
}
