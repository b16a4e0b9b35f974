// Stand-in for the host's action catalogue: each action type is named by the text id 20000 + its number; the host's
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
        private static readonly Dictionary<Guid, ICustomActionTypeDescriptor> s_customTypes = new Dictionary<Guid, ICustomActionTypeDescriptor>();

        public static int GetName(ActionType actionType) => 20000 + (int)actionType;

        public static SmallImage GetIcon(ActionType actionType) => actionType == ActionType.CustomAction ? SmallImage.CustomAction : SmallImage.None;

        public static void RegisterCustomActionType(ICustomActionTypeDescriptor descriptor)
        {
            lock (s_customTypes)
            {
                s_customTypes[descriptor.CustomActionType] = descriptor;
            }
        }

        /// <summary>The registered descriptor of the custom action type, or null.</summary>
        public static ICustomActionTypeDescriptor GetCustomActionTypeDescriptor(Guid customActionType)
        {
            lock (s_customTypes)
            {
                return s_customTypes.TryGetValue(customActionType, out var descriptor) ? descriptor : null;
            }
        }
    }
}
