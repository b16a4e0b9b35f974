/*
 * Holds a status-change handler and raises it with a CommandState; the overloads add a failure
 * message and then failure details.
 */
using System;
using TelroTo.Common.Events;

namespace TelroTo.Common.CommandStructure
{
    public interface ICommandExecutor
    {
        EventHandler<CommandStatusChangedArgs> CommandStatusChangedHandler { get; set; }

        void InvokeCommandStatusChanged(CommandState state);

        void InvokeCommandStatusChanged(CommandState state, string failure);

        void InvokeCommandStatusChanged(CommandState state, string failure, string failureDetails);
    }
}
