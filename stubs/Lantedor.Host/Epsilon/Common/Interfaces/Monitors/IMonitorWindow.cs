// Stand-in for the host workspace's monitor window contract (Lantedor.Epsilon.Common.Interfaces.Monitors): the window of one monitor and its taskbar.
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Workspace.Monitors;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public interface IMonitorWindow
    {
        IMonitor Monitor { get; }

        Rect TaskbarBounds { get; }

        Dock TaskbarPosition { get; }

        bool IsFullscreen { get; }

        WindowState WindowState { get; }

        event EventHandler WindowStateChanged;

        event EventHandler<IsFullscreenChangedEventArgs> IsFullscreenChanged;

        void Maximize();

        void Restore();

        /// <summary>A picture of the window as it shows now.</summary>
        System.Windows.Media.ImageSource GetScreenshot();

        void Minimize();
    
        /// <summary>Whether a video tile fills the window.</summary>
        bool IsFullscreenVideo { get; set; }
    }
}
