/*
 * Event data for a command's new state, with an optional failure reason and details. All three
 * values are fixed at construction because their setters are private.
 */
using System;

namespace TelroTo.Common.Events
{
    public class CommandStatusChangedArgs : EventArgs
    {
        public string FailureDetails { get; private set; }

        public string FailureReason { get; private set; }

        public CommandState State { get; private set; }

        /// <summary>
        /// Used when there is no failure; both failure strings stay null.
        /// </summary>
        public CommandStatusChangedArgs(CommandState state)
        {
            this.State = state;
        }

        /// <summary>
        /// The reason comes before the details here, while the properties are assigned the other
        /// way round.
        /// </summary>
        public CommandStatusChangedArgs(CommandState state,
                                        string failureReason,
                                        string failureDetails)
        {
            this.State = state;
            this.FailureDetails = failureDetails;
            this.FailureReason = failureReason;
        }
    }
}
