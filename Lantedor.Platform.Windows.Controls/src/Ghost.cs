namespace Lantedor.Platform.Windows.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Placement outline shown while widgets are arranged; it starts collapsed with a 1x1 span at
    /// the origin, and Row, Col, RowSpan and ColSpan are plain properties, so setting them does not
    /// move or redraw it.
    /// </summary>
    internal class Ghost : Border
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ghost" /> class.
        /// </summary>
        public Ghost()
        {
            this.Row = 0;
            this.Col = 0;
            this.RowSpan = 1;
            this.ColSpan = 1;
            this.BorderBrush = Brushes.DodgerBlue;
            this.BorderThickness = new Thickness(2);
            this.CornerRadius = new CornerRadius(5);
            this.Opacity = 0.4;
            // Not hit-testable, so the outline never takes the mouse events meant for the widgets
            // beneath it while dragging.
            this.IsHitTestVisible = false;
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Gets or sets row.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets column.
        /// </summary>
        public int Col { get; set; }

        /// <summary>
        /// Gets or sets row span.
        /// </summary>
        public int RowSpan { get; set; }

        /// <summary>
        /// Gets or sets column span.
        /// </summary>
        public int ColSpan { get; set; }
    }
}
