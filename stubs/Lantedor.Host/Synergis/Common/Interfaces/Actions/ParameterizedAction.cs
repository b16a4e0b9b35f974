// Stand-in for the host platform's action together with its automation parameters.
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public class ParameterizedAction
    {
        public ParameterizedAction(RoutableAction action, AutomationParameters automationParameters)
        {
            Action = action;
            AutomationParameters = automationParameters;
        }

        public RoutableAction Action { get; }

        public AutomationParameters AutomationParameters { get; }
    }
}
