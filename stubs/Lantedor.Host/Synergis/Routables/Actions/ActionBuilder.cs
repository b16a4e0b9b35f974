// Stand-in for the host's action catalogue: each action type is named by the text id of its number (the product's
// table of action names is not here); the host's
// images are not in this tree (CustomAction's icon is CustomAction, others None). Custom action types are known once
// registered.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public static class ActionBuilder
    {
        private static readonly Dictionary<Guid, CustomActionTypeDescriptor> s_customTypes = new Dictionary<Guid, CustomActionTypeDescriptor>();

        public static int GetName(ActionType actionType) => (int)actionType;

        /// <summary>A new action of that kind, with no recipient.</summary>
        public static RoutableAction Build(ActionType actionType) => actionType == ActionType.CustomAction ? new CustomAction() : actionType == ActionType.ModifyMlpiRead ? new Lantedor.LicensePlateManagement.Routables.Actions.ModifyMlpiReadAction { ActionType = actionType } : actionType == ActionType.UpdateCurrentTileContext ? new Application.UpdateCurrentTileContextAction { ActionType = actionType } : actionType == ActionType.DeleteLprHit ? new DeleteLprHitAction { ActionType = actionType } : actionType == ActionType.ProtectLprEvent ? new ProtectLprEventAction { ActionType = actionType } : actionType == ActionType.UnprotectLprEvent ? new UnprotectLprEventAction { ActionType = actionType } : new RoutableAction { ActionType = actionType };

        /// <summary>A new custom action of that custom type.</summary>
        public static RoutableAction BuildCustomAction(Guid customActionType) => new CustomAction { CustomActionType = customActionType };

        /// <summary>Whether the server carries out actions of the custom type: only a registered type that says so.</summary>
        public static bool HandleByServer(Guid customActionType) => GetCustomActionTypeDescriptor(customActionType)?.HandleByServer ?? false;

        public static SmallImage GetIcon(ActionType actionType) => actionType == ActionType.CustomAction ? SmallImage.CustomAction : SmallImage.None;

        public static void RegisterCustomActionType(CustomActionTypeDescriptor descriptor)
        {
            lock (s_customTypes)
            {
                s_customTypes[descriptor.CustomActionType] = descriptor;
            }
        }

        /// <summary>The registered descriptor of the custom action type, or null.</summary>
        public static CustomActionTypeDescriptor GetCustomActionTypeDescriptor(Guid customActionType)
        {
            lock (s_customTypes)
            {
                return s_customTypes.TryGetValue(customActionType, out var descriptor) ? descriptor : null;
            }
        }
    }
}
