using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

using Lantedor.ComponentModel;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Windows.Data;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Represents an action type (ActionType) in the action filter.
/// </summary>
public class ActionFilterItem : NotifyPropertyObject
{
    /// <summary>
    /// Guid of the checkable data template.
    /// </summary>
    public static readonly Guid CheckableDataTemplateKey = new("FC80DB01-5D02-410F-9752-F0BFDC9AC6EB");

    /// <summary>
    /// Path is relative to this assembly's resources, resolved by ResourceHelper.
    /// </summary>
    private const string EntityTypeItemTemplate = "EntityItem/EntityTypeDataItemTemplate.xaml";

    private bool m_isChecked;

    /// <summary>
    /// Initializes the <see cref="ActionFilterItem"/> class.
    /// </summary>
    static ActionFilterItem()
    {
        Assembly assembly = typeof(ActionFilterItem).Assembly;
        ResourceHelper.TryMergeResourceDictionary(Application.Current, assembly, EntityTypeItemTemplate);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionFilterItem"/> class.
    /// </summary>
    /// <param name="item">The descriptor of the action.</param>
    public ActionFilterItem(IActionTypeDescriptor item)
        : this(item.Icon, item.Name, item.ActionType, item.CustomActionType)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionFilterItem"/> class.
    /// </summary>
    /// <param name="icon">The icon.</param>
    /// <param name="name">The name of the action.</param>
    /// <param name="type">The enumeration value of the action.</param>
    /// <param name="customType">The custom type of the action.</param>
    public ActionFilterItem(ImageSource icon, string name, ActionType type, Guid customType)
    {
        this.Icon = icon;
        this.Name = name;
        this.Type = type;
        this.CustomType = customType;
    }

    /// <summary>
    /// Gets the name of the action.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the icon of the action.
    /// </summary>
    public ImageSource Icon { get; }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ActionFilterItem"/> is checked.
    /// </summary>
    public bool IsChecked
    {
        get
        {
            return m_isChecked;
        }
        set
        {
            // Raises PropertyChanged for IsChecked through the base class, which the checkbox
            // binding relies on to reflect bulk check or uncheck.
            SetValue(ref m_isChecked, value, nameof(IsChecked));
        }
    }

    /// <summary>
    /// Gets the type (enumeration value) of the action.
    /// </summary>
    public ActionType Type { get; }

    /// <summary>
    /// Gets the type (GUID) of the action.
    /// </summary>
    public Guid CustomType { get; }
}
