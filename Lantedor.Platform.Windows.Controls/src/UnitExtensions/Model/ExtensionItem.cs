/*
 * Captures a unit extension's Id, name, icon and multi-instance flag as read-only values, with
 * equality and hashing based on Id alone, so items built from the same extension match even if
 * name or icon differ.
 */
using System;
using System.Windows.Media;

using Lantedor.Synergis.Common.Interfaces.Unit;

namespace Lantedor.Platform.Windows.Controls.UnitExtensions.Model;

public class ExtensionItem : IEquatable<ExtensionItem>
{
    public Guid Id { get; }

    public ImageSource Icon { get; }

    public string Name { get; }

    public bool SupportsMultipleInstances { get; }

    public ExtensionItem(IUnitExtension extension)
    {
        Id = extension.Id;
        Name = extension.Name;
        Icon = extension.Icon;
        SupportsMultipleInstances = extension.SupportsMultipleInstances;
    }

    /// <summary>
    /// Lets derived types copy all four values from an existing item.
    /// </summary>
    protected ExtensionItem(ExtensionItem item)
    {
        Id = item.Id;
        Name = item.Name;
        Icon = item.Icon;
        SupportsMultipleInstances = item.SupportsMultipleInstances;
    }

    public override string ToString()
    {
        // Uses the runtime type, so a derived item prints its own class name.
        Type baseType = GetType();
        return $"{baseType.Name} : {Name} ({Id})";
    }

    public bool Equals(ExtensionItem other)
    {
        return other != null && other.Id == Id;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as ExtensionItem);
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }
}
