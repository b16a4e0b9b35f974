/*
 * A command run with or without a parameter object, reporting its state through
 * CommandStatusChanged.
 */
using System;
using TelroTo.Common.Events;

namespace TelroTo.Common.CommandStructure
{
    public interface IBusinessCommand
    {
        void Execute();

        void Execute(object parameters);

        event EventHandler<CommandStatusChangedArgs> CommandStatusChanged;
    }
}
