namespace Lantedor.Synergis.Tiles;

using System;
using System.Windows;
using Lantedor.Platform.Interfaces.Tiles;

/// <summary>
/// Complete context for a tile properties.
/// </summary>
public sealed class TileContext : DependencyObject, ITileContext
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TileContext"/> class.
    /// </summary>
    internal TileContext()
    {
    }
    #endregion

    #region Properties

    /// <summary>
    /// The size renderer, where can the tile be displayed.
    /// </summary>
    public static readonly DependencyProperty RenderSizeProperty =
        DependencyProperty.Register("RenderSize", typeof(Size), typeof(TileContext), new PropertyMetadata(new Size(), OnPropertyRenderSizeChanged));

    /// <summary>
    /// Gets the size renderer where can the tile be displayed.
    /// </summary>
    public Size RenderSize
    {
        // Defaults to an empty Size, 0 by 0, until set.
        get { return (Size)GetValue(RenderSizeProperty); }
        set { SetValue(RenderSizeProperty, value); }
    }

    /// <summary>
    /// The size of the tile toolbar.
    /// </summary>
    public static readonly DependencyProperty ToolbarHeightProperty =
        DependencyProperty.Register("ToolbarHeight", typeof(double), typeof(TileContext), new PropertyMetadata(0.0, OnPropertyToolbarHeightChanged));

    /// <summary>
    /// Gets the the size of the tile toolbar.
    /// </summary>
    public double ToolbarHeight
    {
        // No validation or coercion is registered, so any double, including negative values or
        // NaN, is stored as given.
        get { return (double)GetValue(ToolbarHeightProperty); }
        set { SetValue(ToolbarHeightProperty, value); }
    }

    /// <summary>
    /// Raised when ToolbarHeight is changed.
    /// </summary>
    public event EventHandler ToolbarHeightChanged;

    /// <summary>
    /// Raised when RenderSize is changed.
    /// </summary>
    public event EventHandler RenderSizeChanged;

    #endregion

    #region Methods

    /// <summary>
    /// Called when [render size changed].
    /// </summary>
    private void OnRenderSizeChanged()
    {
        // SetValue on a DependencyObject is allowed only on its owning thread, so handlers run on
        // that thread.
        if (RenderSizeChanged != null)
        {
            RenderSizeChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Called when [toolbar height changed].
    /// </summary>
    private void OnToolbarHeightChanged()
    {
        if (ToolbarHeightChanged != null)
        {
            ToolbarHeightChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// WPF calls this only when the stored value actually changes, so assigning an equal Size
    /// raises no RenderSizeChanged.
    /// </summary>
    private static void OnPropertyRenderSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // The callback is registered for TileContext only; the cast and the null check skip any
        // other owner.
        var context = d as TileContext;
        context?.OnRenderSizeChanged();
    }

    private static void OnPropertyToolbarHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var context = d as TileContext;
        context?.OnToolbarHeightChanged();
    }
    #endregion
}
