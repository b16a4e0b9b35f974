namespace Lantedor.Platform.Maps.Common;

using System.Windows;
using System.Windows.Input;

/// <summary>
/// Mouse Button Event args for map item actions.
/// </summary>
public sealed class MapItemMouseButtonEventArgs : MouseButtonEventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MapItemMouseButtonEventArgs" /> class.
    /// </summary>
    /// <param name="args">The MouseButtonEventArgs.</param>
    /// <param name="evt">The RoutedEvent.</param>
    public MapItemMouseButtonEventArgs(MouseButtonEventArgs args, RoutedEvent evt)
        : base(args.MouseDevice, args.Timestamp, args.ChangedButton, args.StylusDevice)
    {
        // A RoutedEvent must be set before the args are raised, or raising them throws.
        this.RoutedEvent = evt;
        // The element first hit by the mouse is copied into Source.
        this.Source = args.OriginalSource;
        // Copying Handled means an already-handled event reaches only handlers registered with
        // handledEventsToo.
        this.Handled = args.Handled;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapItemMouseButtonEventArgs" /> class.
    /// </summary>
    /// <param name="mouse">The mouse.</param>
    /// <param name="timestamp">The timestamp.</param>
    /// <param name="button">The button.</param>
    public MapItemMouseButtonEventArgs(MouseDevice mouse, int timestamp, MouseButton button)
        : base(mouse, timestamp, button)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapItemMouseButtonEventArgs" /> class.
    /// </summary>
    /// <param name="mouse">The mouse.</param>
    /// <param name="timestamp">The timestamp.</param>
    /// <param name="button">The button.</param>
    /// <param name="stylusDevice">The stylus device.</param>
    public MapItemMouseButtonEventArgs(MouseDevice mouse, int timestamp, MouseButton button, StylusDevice stylusDevice)
        : base(mouse, timestamp, button, stylusDevice)
    {
    }
}
