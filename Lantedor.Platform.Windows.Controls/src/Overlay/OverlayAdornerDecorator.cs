using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Overlay
{
    /// <summary>
    /// Wraps the content of a window whose elements get overlay adorners. The adorners are drawn by
    /// an <see cref="OverlayAdornerLayer"/> that takes over the content of a separate overlay window
    /// placed above the parent window; <see cref="OverlayAdornerLayer.GetAdornerLayer"/> finds this
    /// decorator among an element's ancestors.
    /// </summary>
    public class OverlayAdornerDecorator : Decorator
    {
        public OverlayAdornerDecorator(Window overlayWindow, Window parentWindow)
            : this(overlayWindow, parentWindow, null)
        {
        }

        public OverlayAdornerDecorator(Window overlayWindow, Window parentWindow, Size? minimumSize)
        {
            AdornerLayer = new OverlayAdornerLayer(this, overlayWindow, parentWindow, minimumSize);
        }

        /// <summary>
        /// Gets the layer that draws the adorners of this decorator's descendants.
        /// </summary>
        public OverlayAdornerLayer AdornerLayer { get; }
    }
}
