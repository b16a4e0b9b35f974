// Stand-in for the host platform's action helpers. The product's action type ids are not here: the id of an action type holds its number in its first field, any other id is a custom action type.
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Platform.Common.Core.Actions
{
    public static class ActionExtensions
    {
        /// <summary>The action type an id stands for: the type whose number the id holds, else Custom.</summary>
        public static ActionType ConvertToActionType(this Guid actionTypeId)
        {
            byte[] bytes = actionTypeId.ToByteArray();
            int number = BitConverter.ToInt32(bytes, 0);
            for (int i = 4; i < bytes.Length; i++)
            {
                if (bytes[i] != 0)
                    return ActionType.Custom;
            }
            return Enum.IsDefined(typeof(ActionType), number) ? (ActionType)number : ActionType.Custom;
        }

        /// <summary>The name of the action: the name of its type (and of its custom type, for a custom action).</summary>
        public static string GetActionName(this RoutableAction action)
            => action is CustomAction custom ? action.ActionType + " " + custom.CustomActionType : action.ActionType.ToString();

        /// <summary>The id of an action type: its number in the first field (the inverse of ConvertToActionType).</summary>
        public static Guid ConvertToGuid(this ActionType actionType) => new Guid((int)actionType, 0, 0, new byte[8]);

        /// <summary>Whether the id is a custom action type (an id that holds no action type number).</summary>
        public static bool IsCustomAction(this Guid actionTypeId) => actionTypeId.ConvertToActionType() == ActionType.Custom;
    }
}
