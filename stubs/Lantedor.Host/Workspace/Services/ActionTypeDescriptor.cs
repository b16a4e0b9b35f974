// Stand-in for the host workspace's description of an action type it lists (built from a registered action handler).
using System;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Workspace.Services
{
    public class ActionTypeDescriptor : Lantedor.Sentinel.Common.Interfaces.Services.IActionTypeDescriptor
    {
        public ActionTypeDescriptor(ActionType actionType)
        {
            ActionType = actionType;
        }

        public ActionType ActionType { get; }

        /// <summary>Built-in action types have no custom type.</summary>
        public Guid CustomActionType => Guid.Empty;

        /// <summary>The action type's enumeration name (no text table here).</summary>
        public string Name => ActionType.ToString();

        public ImageSource Icon => null;
    }
}
