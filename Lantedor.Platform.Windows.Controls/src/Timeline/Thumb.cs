using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Defines the graphical element that determines the opening and closing time for exporting video data.
    /// </summary>
    public sealed class LeftSelectionThumb : SelectionThumb
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LeftSelectionThumb"/> class.
        /// </summary>
        public LeftSelectionThumb()
        {
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations that are directed by the layout system.
        /// The rendering instructions for this element are not used directly when this method is invoked,
        /// and are instead preserved for later asynchronous use by layout and drawing.
        /// </summary>
        /// <param name="dc">The drawing instructions for a specific element.
        /// This context is provided to the layout system.</param>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            if (Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                // The marker is drawn one thumb width to the left of the origin, plus one pixel,
                // so the left thumb's right edge sits on its Canvas position.
                dc.DrawRoundedRectangle(Brushes.Yellow, new Pen(Brushes.Black, 1), new Rect(-ActualWidth + 1, 0, ActualWidth, ActualHeight), radiusX: 3, radiusY: 3);
            }
            else
            {
                var markerOpening = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Lantedor.Platform.Windows.Controls;Component/Timeline/Resources/MarkerOpening.png"));
                dc.DrawImage(markerOpening, new Rect(-ActualWidth + 1, 0, ActualWidth, ActualHeight));
            }

            if (this.ShowTime)
            {
                DpiScale dpi = VisualTreeHelper.GetDpi(this);
                double pixelsPerDp = dpi.PixelsPerDip;
                var text = new FormattedText(
                    this.CurrentTime.ToLongTimeString(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface("Courier New"), 9, Brushes.White, pixelsPerDp);

                // Left edge of the drawn marker in canvas coordinates, since the marker sits one
                // width left of Canvas.Left.
                var pos = (double)GetValue(Canvas.LeftProperty) - ActualWidth;
                var padding = new Thickness(4, 2, 4, 2);

                // Half the label box height, used as corner radius so the box ends are fully
                // rounded; with a 12 pixel text height this is (12 + 2 + 2) / 2 = 8.
                var top = (text.Height + padding.Top + padding.Bottom) / 2;

                // When the label would cross LeftBound on its usual left side, it flips to the
                // right of the marker so it stays inside the bounds.
                if (pos - text.Width < LeftBound)
                {
                    dc.DrawRoundedRectangle(
                        Brushes.Black,
                        new Pen(Brushes.White, 1),
                        new Rect(new Point(4, (this.ActualHeight - text.Height) / 2 - padding.Top), new Size(text.Width + padding.Left + padding.Right, text.Height + padding.Top + padding.Bottom)),
                        top,
                        top);

                    dc.DrawText(
                        text,
                        new Point(padding.Left + 4, (this.ActualHeight - text.Height) / 2));
                }
                else
                {
                    dc.DrawRoundedRectangle(
                        Brushes.Black,
                        new Pen(Brushes.White, 1),
                        new Rect(new Point(-text.Width - padding.Left - padding.Right - this.ActualWidth + 4, (this.ActualHeight - text.Height) / 2 - padding.Top), new Size(text.Width + padding.Left + padding.Right, text.Height + padding.Top + padding.Bottom)),
                        top,
                        top);

                    dc.DrawText(
                        text,
                        new Point(-text.Width - padding.Right - this.ActualWidth + 4, (this.ActualHeight - text.Height) / 2));
                }
            }
        }
    }

    /// <summary>
    /// Defines the graphical element that determines the opening and closing time for exporting video data.
    /// </summary>
    public sealed class RightSelectionThumb : SelectionThumb
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RightSelectionThumb"/> class.
        /// </summary>
        public RightSelectionThumb()
        {
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations that are directed by the layout system.
        /// The rendering instructions for this element are not used directly when this method is invoked,
        /// and are instead preserved for later asynchronous use by layout and drawing.
        /// </summary>
        /// <param name="dc">The drawing instructions for a specific element.
        /// This context is provided to the layout system.</param>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            if (Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                dc.DrawRoundedRectangle(Brushes.Yellow, new Pen(Brushes.Black, 1), new Rect(0, 0, ActualWidth, ActualHeight), radiusX: 3, radiusY: 3);
            }
            else
            {
                var markerClosing = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Lantedor.Platform.Windows.Controls;Component/Timeline/Resources/MarkerClosing.png"));
                dc.DrawImage(markerClosing, new Rect(0, 0, ActualWidth, ActualHeight));
            }

            if (this.ShowTime)
            {
                DpiScale dpi = VisualTreeHelper.GetDpi(this);
                double pixelsPerDp = dpi.PixelsPerDip;
                // Displays the current time.
                var text = new FormattedText(
                    this.CurrentTime.ToLongTimeString(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface("Courier New"), 9, Brushes.White, pixelsPerDp);

                // Right edge of the marker in canvas coordinates; the right thumb draws from its
                // origin to the right.
                var pos = (double)GetValue(Canvas.LeftProperty) + ActualWidth;
                var padding = new Thickness(4, 2, 4, 2);

                var top = (text.Height + padding.Top + padding.Bottom) / 2;

                // When the label would pass RightBound on its usual right side, it flips to the
                // left of the marker.
                if (pos + text.Width > RightBound)
                {
                    dc.DrawRoundedRectangle(
                        Brushes.Black,
                        new Pen(Brushes.White, 1),
                        new Rect(new Point(-text.Width - padding.Left - padding.Right - 4, (this.ActualHeight - text.Height) / 2 - padding.Top), new Size(text.Width + padding.Left + padding.Right, text.Height + padding.Top + padding.Bottom)),
                        top,
                        top);

                    dc.DrawText(
                        text,
                        new Point(-text.Width - padding.Right - 4, (this.ActualHeight - text.Height) / 2));
                }
                else
                {
                    dc.DrawRoundedRectangle(
                        Brushes.Black,
                        new Pen(Brushes.White, 1),
                        new Rect(new Point(this.ActualWidth - 4, (this.ActualHeight - text.Height) / 2 - padding.Top), new Size(text.Width + padding.Left + padding.Right, text.Height + padding.Top + padding.Bottom)),
                        top,
                        top);

                    dc.DrawText(
                        text, new Point(this.ActualWidth - 4 + padding.Left, (this.ActualHeight - text.Height) / 2));
                }
            }
        }
    }
}
