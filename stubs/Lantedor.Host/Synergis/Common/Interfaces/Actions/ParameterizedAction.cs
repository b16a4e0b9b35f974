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

        /// <summary>A copy with a copy of the action; the automation parameters are shared.</summary>
        public ParameterizedAction Clone() => new ParameterizedAction(Action?.Clone(), AutomationParameters);
    }
}
