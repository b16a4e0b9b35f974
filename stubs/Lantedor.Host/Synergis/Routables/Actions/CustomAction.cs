// Stand-in for the host platform's custom action (an action type that a plug-in defines).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class CustomAction : RoutableAction
    {
        public CustomAction()
        {
            ActionType = ActionType.CustomAction;
        }

        /// <summary>The plug-in's id of the action type.</summary>
        public Guid CustomActionType { get; set; }

        /// <summary>The action's own name.</summary>
        public string Name { get; set; }

        /// <summary>Whether the server, rather than the client, carries the action out.</summary>
        public bool IsHandledByServer { get; private set; }

        public void SetHandleByServer(bool handleByServer)
        {
            IsHandledByServer = handleByServer;
        }
    }
}
