// Stand-in for the host platform's context in which a custom action is configured (its type and where it is used).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Interfaces.Actions
{
    public class CustomActionContext
    {
        public CustomActionContext(Guid customActionType, ActionUsage actionUsage)
        {
            CustomActionType = customActionType;
            ActionUsage = actionUsage;
        }

        public Guid CustomActionType { get; }

        public ActionUsage ActionUsage { get; }
    }
}
