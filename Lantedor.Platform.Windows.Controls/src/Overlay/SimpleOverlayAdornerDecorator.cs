using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Overlay
{
    /// <summary>
    /// Wraps the content of a window whose elements get overlay adorners. The adorners are drawn by
    /// an <see cref="SimpleOverlayAdornerLayer"/> that takes over the content of a separate overlay window
    /// placed above the parent window; <see cref="SimpleOverlayAdornerLayer.GetAdornerLayer"/> finds this
    /// decorator among an element's ancestors.
    /// </summary>
    public class SimpleOverlayAdornerDecorator : Decorator
    {
        public SimpleOverlayAdornerDecorator(Window overlayWindow, Window parentWindow)
            : this(overlayWindow, parentWindow, null)
        {
        }

        public SimpleOverlayAdornerDecorator(Window overlayWindow, Window parentWindow, Size? minimumSize)
        {
            AdornerLayer = new SimpleOverlayAdornerLayer(this, overlayWindow, parentWindow, minimumSize);
        }

        /// <summary>
        /// Gets the layer that draws the adorners of this decorator's descendants.
        /// </summary>
        public SimpleOverlayAdornerLayer AdornerLayer { get; }
    }
}
