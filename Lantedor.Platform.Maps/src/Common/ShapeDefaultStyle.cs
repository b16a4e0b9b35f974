namespace Lantedor.Platform.Maps.Common;

using System.Windows.Media;

/// <summary>
/// Default style for shape.
/// </summary>
public sealed class ShapeDefaultStyle
{
    /// <summary>
    /// The default <see cref="Brush"/> used in the options.
    /// </summary>
    public static readonly SolidColorBrush DefaultFill = Brushes.Blue;

    /// <summary>
    /// The default stroke <see cref="Brush"/> used in the options.
    /// </summary>
    public static readonly SolidColorBrush DefaultStroke = Brushes.Black;

    /// <summary>
    /// Gets or sets the Fill.
    /// </summary>
    public Brush Fill { get; set; }

    /// <summary>
    /// Gets or sets the opacity.
    /// </summary>
    public double Opacity { get; set; }

    /// <summary>
    /// Gets or sets the Stroke.
    /// </summary>
    public Brush Stroke { get; set; }

    /// <summary>
    /// Gets or sets StrokeThickness.
    /// </summary>
    public double StrokeThickness { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeDefaultStyle"/> class.
    /// </summary>
    public ShapeDefaultStyle()
        : this(DefaultFill, 0.6, DefaultStroke, 1)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeDefaultStyle"/> class.
    /// </summary>
    /// <param name="fill">The Fill.</param>
    /// <param name="opacity">The opacity.</param>
    /// <param name="stroke">The Stroke.</param>
    /// <param name="strokeThickness">The StrokeThickness.</param>
    public ShapeDefaultStyle(Brush fill, double opacity, Brush stroke, double strokeThickness)
    {
        // The parameterless defaults are the shared Brushes.Blue and Brushes.Black. These are
        // frozen, so changing their Color throws; assign a new brush instead.
        Fill = fill;
        // Not clamped. WPF treats opacity as 0 to 1, and the default is 0.6.
        Opacity = opacity;
        Stroke = stroke;
        StrokeThickness = strokeThickness;
    }
}
