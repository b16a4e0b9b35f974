using System;
using Lantedor.Platform.Interfaces;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Widget Implementation of IWidgetCategory
/// </summary>
public class WidgetCategory : IWidgetCategory
{
    /// <summary>
    /// Get the name of the category
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the unique id of the category
    /// </summary>
    public Guid Id { get; }

    /// <summary>
    /// Gets the priority
    /// </summary>
    public int Priority { get; }

    /// <summary>
    ///  Initializes a new instance of the <see cref="WidgetCategory" /> class.
    /// </summary>
    public WidgetCategory(Guid id, string name, int priority)
    {
        // Values are stored as given; no check is made on an empty id, a null name or the priority
        // range.
        Id = id;
        Name = name;
        Priority = priority;
    }
}
