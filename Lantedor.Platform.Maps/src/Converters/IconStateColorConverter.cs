/*
 * Tints a bitmap icon with a color for a WPF multi-binding, keeping the icon's shape through its
 * own alpha. Convert checks its two inputs and hands them to GetImage, which either renders a new
 * image with GenerateStateImage or returns one from a static cache keyed by the image and color
 * pair. The cache is shared by every converter instance and guarded by a lock, so converters on
 * any thread reuse the same rendered results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Utils;

namespace Lantedor.Platform.Maps.Converters
{
    internal class IconStateColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// Shared across all instances and grows by one entry for each distinct image and color
        /// pair rendered with caching on.
        /// </summary>
        private static readonly Dictionary<ImageStateKey, BitmapSource> s_buffer =
            new Dictionary<ImageStateKey, BitmapSource>();

        /// <summary>
        /// When false, every conversion renders a fresh image and the shared cache is neither read
        /// nor filled.
        /// </summary>
        public bool UseIconCache { get; set; } = true;

        #region IMultiValueConverter Members

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs exactly two values in this order; for example three values, or a Color first,
            // yield UnsetValue so the binding falls back to its FallbackValue.
            if (values.Length == 2 && values[0] is BitmapSource input && values[1] is Color color)
            {
                return GetImage(input, color);
            }

            return DependencyProperty.UnsetValue;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only: a tinted image cannot be turned back into its source and color.
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Draws the icon, then fills the whole area with the color under an opacity mask made from
        /// the same icon, so color lands only where the icon's pixels are opaque and in proportion
        /// to their alpha.
        /// </summary>
        private static BitmapSource GenerateStateImage(BitmapSource input, Color color)
        {
            var size = new Size(input.PixelWidth, input.PixelHeight);
            var drawArea = new Rect(new Point(0, 0), size);

            var drawingVisual = new DrawingVisual();
            var drawingContext = drawingVisual.RenderOpen();

            var imgBrush = new ImageBrush(input);
            drawingContext.DrawImage(input, drawArea);
            drawingContext.PushOpacityMask(imgBrush);

            var backgroundRectBrush = new SolidColorBrush(color);
            drawingContext.DrawRectangle(backgroundRectBrush, null, drawArea);

            // Pop must match the PushOpacityMask before Close, which ends recording so the visual
            // can be rendered.
            drawingContext.Pop();

            drawingContext.Close();

            return Utilities.RenderWriteableBitmap(drawingVisual, size);
        }

        protected BitmapSource GetImage(BitmapSource input, Color color)
        {
            if (!UseIconCache)
            {
                return GenerateStateImage(input, color);
            }

            var key = new ImageStateKey(input, color);
            // Holding the lock across lookup, render and Add stops two threads that both miss from
            // adding the same key, which would make Dictionary.Add throw; concurrent callers wait
            // while one image renders.
            lock (s_buffer)
            {
                if (!s_buffer.TryGetValue(key, out var image))
                {
                    image = GenerateStateImage(input, color);
                    s_buffer.Add(key, image);
                }
                return image;
            }
        }

        protected sealed class ImageStateKey
        {
            private readonly ImageSource m_image;
            private readonly Color m_color;

            internal ImageStateKey(ImageSource image, Color color)
            {
                m_image = image;
                m_color = color;
            }

            public override bool Equals(object obj)
            {
                if (obj is ImageStateKey other)
                {
                    return Equals(other.m_image, m_image) && other.m_color == m_color;
                }
                // Reached only when obj is not a key, where the base comparison is by reference
                // and so returns false.
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // A null image contributes 0, so the hash is then just the color's hash; 397
                    // spreads the image hash before the XOR.
                    return ((m_image != null ? m_image.GetHashCode() : 0) * 397) ^ m_color.GetHashCode();
                }
            }

        }
    }
}
