// Stand-in for the host platform's extension a video unit can have (its kind, name and icon) (Lantedor.Synergis.Common.Interfaces.Unit.IUnitExtension).
using System;
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.Unit
{
    public interface IUnitExtension
    {
        Guid Id { get; }
    
        string Name { get; }
    
        ImageSource Icon { get; }
    
        bool SupportsMultipleInstances { get; }

        /// <summary>Whether the extension is offered to the user.</summary>
        bool IsVisible { get; }

        /// <summary>The kind of unit the extension is for.</summary>
        Lantedor.Synergis.Common.Enumerations.UnitType Type { get; }
    }
}
