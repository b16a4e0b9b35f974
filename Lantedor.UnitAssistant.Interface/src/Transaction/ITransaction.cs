namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using global::Lantedor.UnitAssistant.Interface.Operation;
    using global::Lantedor.UnitAssistant.Interface.Routables.Messages;

    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a role transaction.
    /// </summary>
    public interface ITransaction<T> : IDisposable
       where T : class
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        Task<T> ExecuteAsync(CancellationToken ct);
    }
}
