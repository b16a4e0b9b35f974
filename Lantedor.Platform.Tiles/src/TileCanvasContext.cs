namespace Lantedor.Synergis.Tiles;

using System.Windows;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Epsilon.Common.Interfaces.Monitors;

/// <summary>
/// Represents the context of the tiles.
/// </summary>
public sealed class TileCanvasContext : DependencyObject, ITileCanvasContext, IMonitorContextExtension
{
    #region Public Constants

    /// <summary>
    /// A name by which this extension should be referred.
    /// </summary>
    public const string Name = "canvas";

    #endregion

    #region Internal Static Data Members

    /// <summary>
    /// These properties are registered without change callbacks or coercion; changes are seen only
    /// through WPF property change notification.
    /// </summary>
    internal static readonly DependencyProperty DisplayedLayoutProperty =
        DependencyProperty.Register(nameof(DisplayedLayout), typeof(ITileLayout), typeof(TileCanvasContext), new PropertyMetadata(null));

    /// <summary>
    /// False by default, when no layout is being applied.
    /// </summary>
    internal static readonly DependencyProperty IsApplyingLayoutProperty =
        DependencyProperty.Register(nameof(IsApplyingLayout), typeof(bool), typeof(TileCanvasContext), new PropertyMetadata(false));

    internal static readonly DependencyProperty SelectedStateProperty =
        DependencyProperty.Register(nameof(SelectedState), typeof(ITileState), typeof(TileCanvasContext), new PropertyMetadata(null));

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TileCanvasContext"/> class.
    /// </summary>
    public TileCanvasContext()
    {
    }

    #endregion

    #region ITileCanvasContext Implementation

    /// <summary>
    /// Gets the layout instance displayed on the main canvas.
    /// </summary>
    public ITileLayout DisplayedLayout
    {
        get => (ITileLayout)GetValue(DisplayedLayoutProperty);
        // The setter is internal, so only this assembly can change the displayed layout.
        internal set => SetValue(DisplayedLayoutProperty, value);
    }

    /// <summary>
    /// Gets a value indicating if a layout is being applied on the canvas.
    /// </summary>
    public bool IsApplyingLayout
    {
        get => (bool)GetValue(IsApplyingLayoutProperty);
        internal set => SetValue(IsApplyingLayoutProperty, value);
    }

    /// <summary>
    /// Gets a value indicating if the canvas is being collapsed.
    /// </summary>
    public bool IsCollapsing
    {
        // This plain auto-property, unlike the others, is not a dependency property. It raises no
        // change notification, cannot be a binding target, and is publicly settable.
        get;
        set;
    }

    /// <summary>
    /// Gets the currently selected state on the canvas.
    /// </summary>
    public ITileState SelectedState
    {
        // Null by default, when no state is selected.
        get => (ITileState)GetValue(SelectedStateProperty);
        internal set => SetValue(SelectedStateProperty, value);
    }

    #endregion
}
