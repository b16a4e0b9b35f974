// Stand-in for the host platform's page that keeps a map's view (Lantedor.Epsilon.Common.Interfaces.Pages.IMappingPage).
using Lantedor.Geometry;

namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public interface IMappingPage
    {
        Coordinate Center { get; set; }

        double Zoom { get; set; }
    
        /// <summary>How the page's canvas is used.</summary>
        Lantedor.Synergis.Common.Enumerations.CanvasMode CanvasMode { get; set; }

        /// <summary>Raised when <see cref="CanvasMode"/> changes.</summary>
        event System.EventHandler CanvasModeChanged;
    }
}
