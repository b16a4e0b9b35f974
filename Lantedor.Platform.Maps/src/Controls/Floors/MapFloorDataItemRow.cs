namespace Lantedor.Platform.Maps.Controls.Floors;

using System;
using System.Windows;

/// <summary>
/// Class to display row of a MapFloorDataItem.
/// </summary>
public sealed class MapFloorDataItemRow : MapFloorDataItem
{
    /// <summary>
    /// Dependency property for AreaId.
    /// </summary>
    public static readonly DependencyProperty AreaIdProperty = DependencyProperty.Register(nameof(AreaId), typeof(Guid), typeof(MapFloorDataItemRow), new PropertyMetadata(Guid.Empty));

    /// <summary>
    /// Dependency property for CustomIcon.
    /// </summary>
    public static readonly DependencyProperty CustomIconProperty = DependencyProperty.Register(nameof(CustomIcon), typeof(Guid), typeof(MapFloorDataItemRow), new PropertyMetadata(Guid.Empty));

    /// <summary>
    /// Dependency property for IsChecked (User can choose only 1 checked row at a time).
    /// </summary>
    public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(MapFloorDataItemRow), new PropertyMetadata(false));

    /// <summary>
    /// Dependency property for MapName.
    /// </summary>
    public static readonly DependencyProperty MapNameProperty = DependencyProperty.Register(nameof(MapName), typeof(string), typeof(MapFloorDataItemRow), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Gets or sets the AreaId.
    /// </summary>
    public Guid AreaId
    {
        // When the value has never been set, this returns Guid.Empty from the property metadata,
        // so the unboxing cast never sees null.
        get { return (Guid)GetValue(AreaIdProperty); }

        // Bindings and XAML call SetValue directly, so any logic added to this setter would be
        // skipped for them.
        set { SetValue(AreaIdProperty, value); }
    }

    /// <summary>
    /// Gets or sets the CustomIcon (unique id of this Custom Icon).
    /// </summary>
    public Guid CustomIcon
    {
        get { return (Guid)GetValue(CustomIconProperty); }

        set { SetValue(CustomIconProperty, value); }
    }

    /// <summary>
    /// Gets or sets the IsChecked.
    /// </summary>
    public bool IsChecked
    {
        // Defaults to false. This setter does not touch other rows, so keeping a single checked
        // row is up to the caller.
        get { return (bool)GetValue(IsCheckedProperty); }

        set { SetValue(IsCheckedProperty, value); }
    }

    /// <summary>
    /// Gets or sets the MapName.
    /// </summary>
    public string MapName
    {
        // Defaults to string.Empty when never set. An explicit null is still stored and returned
        // as null.
        get { return (string)GetValue(MapNameProperty); }

        set { SetValue(MapNameProperty, value); }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapFloorDataItemRow"/> class.
    /// </summary>
    /// <param name="mapId">The map id.</param>
    /// <param name="abbreviation">The floor abbreviation.</param>
    /// <param name="orderPosition">The order position of floor.</param>
    public MapFloorDataItemRow(Guid mapId, string abbreviation, int orderPosition)
        : base(mapId, abbreviation, orderPosition, false)
    {
    }
}
