// Stand-in for the host's description of an action type as the action service lists it.
using System;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public interface IActionTypeDescriptor
    {
        ActionType ActionType { get; }
        Guid CustomActionType { get; }
        string Name { get; }
        ImageSource Icon { get; }
    }
}
