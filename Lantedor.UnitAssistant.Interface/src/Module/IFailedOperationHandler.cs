namespace Lantedor.UnitAssistant.Interface.Module
{
    using global::Lantedor.UnitAssistant.Interface.Operation;

    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Handles the failed operations from the <see cref="UnitAssistant.Operation.IOperationManager"/>
    /// </summary>
    public interface IFailedOperationHandler
    {
        /// <summary>
        /// Handles the operation.
        /// </summary>
        /// <param name="failedOperation">The failed operation.</param>
        /// <param name="ct">Cancellation token.</param>
        Task HandleAsync(PendingOperation failedOperation, CancellationToken ct);
    }
}
