// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IExternalTileViewerView (view of a tile viewer hosted in an outside window).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IExternalTileViewerView
    {
        /// <summary>Whether the view draws in a window of its own (else in the tile's visual tree).</summary>
        bool IsExternalViewEnabled { get; }

        /// <summary>The view's own window (zero until it is created).</summary>
        System.IntPtr Hwnd { get; }

        event System.EventHandler HwndChanged;

        /// <summary>Asks the view to run in the client's process.</summary>
        bool ForceInProcess { get; set; }

        /// <summary>Whether the window is redrawn when resized.</summary>
        bool ResizeRedraw { get; }

        /// <summary>Whether the window is layered and lets the mouse through.</summary>
        bool UsesPerPixelOpacity { get; }

        /// <summary>Whether the tile creates the window that hosts the view.</summary>
        bool CreateWindowHost { get; }

        /// <summary>What is drawn over the view's window, in the tile.</summary>
        System.Windows.UIElement Overlay { get; }
    }
}
