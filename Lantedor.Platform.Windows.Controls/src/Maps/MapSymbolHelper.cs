using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    public static class MapSymbolHelper
    {
        public static ImageSource GetMapSymbol(BitmapSource shape, BitmapSource effect, Color fill, double fillOpacity)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();

            // Draw the shape path
            Rect renderRect = new Rect(0, 0, shape.PixelWidth, shape.PixelHeight);
            dc.DrawImage(shape, renderRect);

            // Instruct to only draw within the bounds of the shape (opacity mask)
            ImageBrush shapeMask = new ImageBrush(shape);
            dc.PushOpacityMask(shapeMask);

            // Draw the filling
            Brush fillBrush = new SolidColorBrush(fill);
            shapeMask.Opacity = fillOpacity;
            dc.DrawRectangle(fillBrush, null, renderRect);
            // Popping the mask here keeps the effect overlay from being clipped to the shape.
            dc.Pop();

            // Draw the shape effect
            if (effect != null)
            {
                dc.DrawImage(effect, new Rect(0, 0, effect.PixelWidth, effect.PixelHeight));
            }
            // The context must be closed before rendering, or the drawing is not committed.
            dc.Close();

            // Convert the drawing visual into an image
            RenderTargetBitmap mapSymbol = new RenderTargetBitmap(shape.PixelWidth, shape.PixelHeight, 96, 96, PixelFormats.Pbgra32);
            mapSymbol.Render(drawingVisual);
            return mapSymbol;
        }
    }
}
