/*
 * Keeps a command's state with an optional failure reason and details, and raises
 * CommandStatusChangedHandler on every update. The shorter overloads reuse the stored reason and
 * details, so earlier values carry into later notifications until replaced.
 */
using TelroTo.Common.Events;
using System;

namespace TelroTo.Common.CommandStructure
{
    public class CommandExecutor : ICommandExecutor
    {
        public EventHandler<CommandStatusChangedArgs> CommandStatusChangedHandler { get; set; }

        public string FailureDetails { get; private set; }

        public string FailureReason { get; private set; }

        public CommandState State { get; private set; }

        public void InvokeCommandStatusChanged(CommandState state)
        {
            InvokeCommandStatusChanged(state,FailureReason, FailureDetails);
        }

        public void InvokeCommandStatusChanged(CommandState state, string failure)
        {
            InvokeCommandStatusChanged(state, failure, FailureDetails);
        }

        public void InvokeCommandStatusChanged(CommandState state, string failure,string failureDetails)
        {
            State = state;
            FailureReason = failure;
            FailureDetails = failureDetails;

            // Reads the delegate once so the null check and the call use the same handler.
            var handler = CommandStatusChangedHandler;

            handler?.Invoke(this, new CommandStatusChangedArgs(State, FailureReason, FailureDetails));
        }

    }
}
