namespace Lantedor.Platform.Maps.Controls.Floors;

using System;
using System.Windows;

/// <summary>
/// One floor of an area as shown in the floor lists: the map of the floor, its abbreviation and its
/// position among the floors of the area.
/// </summary>
public class MapFloorDataItem : DependencyObject
{
    public static readonly DependencyProperty AbbreviationProperty = DependencyProperty.Register(nameof(Abbreviation), typeof(string), typeof(MapFloorDataItem), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty OrderPositionProperty = DependencyProperty.Register(nameof(OrderPosition), typeof(int), typeof(MapFloorDataItem), new PropertyMetadata(0));

    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(MapFloorDataItem), new PropertyMetadata(false));

    /// <summary>
    /// Gets the id of the map of the floor.
    /// </summary>
    public Guid MapId { get; }

    /// <summary>
    /// Gets or sets the short name of the floor.
    /// </summary>
    public string Abbreviation
    {
        get { return (string)GetValue(AbbreviationProperty); }
        set { SetValue(AbbreviationProperty, value); }
    }

    /// <summary>
    /// Gets or sets the position of the floor among the floors of its area.
    /// </summary>
    public int OrderPosition
    {
        get { return (int)GetValue(OrderPositionProperty); }
        set { SetValue(OrderPositionProperty, value); }
    }

    /// <summary>
    /// Gets or sets whether the floor is the selected one.
    /// </summary>
    public bool IsSelected
    {
        get { return (bool)GetValue(IsSelectedProperty); }
        set { SetValue(IsSelectedProperty, value); }
    }

    public MapFloorDataItem(Guid mapId, string abbreviation, int orderPosition, bool isSelected)
    {
        MapId = mapId;
        Abbreviation = abbreviation;
        OrderPosition = orderPosition;
        IsSelected = isSelected;
    }
}
