using System;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Maps.Tiles {
    /// <summary>
    ///     Raised by <see cref="MapCruncher"/> when a crunch ends: the map cut, its thumbnail and whether every tile was made.
    /// </summary>
    public sealed class CruncherCompletedEventArgs : EventArgs {
        public CruncherCompletedEventArgs(Guid mapId, BitmapSource thumbnail, bool success) {
            MapId = mapId;
            Thumbnail = thumbnail;
            Success = success;
        }

        public Guid MapId { get; }

        public BitmapSource Thumbnail { get; }

        public bool Success { get; }
    }
}
