namespace Lantedor.UnitAssistant.Interface.Command
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Interface for managing roles command execution.
    /// </summary>
    public interface IUnitCommandExecutor
    {
        /// <summary>
        /// Executes specified command on the desired role.
        /// </summary>
        /// <param name="unitGuid">The unit identifier.</param>
        /// <param name="command">Command to execute.</param>
        /// <param name="ct">Cancellation token.</param>
        Task<ICommandOutput> ExecuteAsync(Guid unitGuid, IRoleCommand command, CancellationToken ct);

        /// <summary>
        /// Cancels the remaining commands from all the roles.
        /// If a command is running, Cancel is called on the command after all commands are removed.
        /// </summary>
        /// <param name="waitForCancelCompletion">When true, the call waits in the function for the currently running command to be canceled</param>
        /// <param name="ct">Cancellation token.</param>
        Task CancelAllQueuedCommandsAsync(bool waitForCancelCompletion, CancellationToken ct);

        /// <summary>
        /// Gets the queued command count per unit.
        /// </summary>
        IReadOnlyDictionary<Guid, int> GetQueuedCommandCountPerUnit();
    }
}
