namespace Lantedor.UnitAssistant.Interface.Command
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using global::Lantedor.UnitAssistant.Interface.Model;

    /// <summary>
    /// Tells how a command must be scheduled relative to other commands on the same unit: no lock,
    /// shared read, or exclusive write.
    /// </summary>
    public enum CommandExclusivity
    {
        None,
        Read,
        Write
    }

    /// <summary>
    /// Base interface for unit role operations.
    /// </summary>
    public interface IRoleCommand : IDisposable
    {
        /// <summary>
        /// Gets the type of the command.
        /// </summary>
        CommandType CommandType { get; }

        /// <summary>
        /// Gets the command exclusivity..
        /// </summary>
        CommandExclusivity CommandExclusivity { get; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="ct">Cancellation token.</param>
        Task<ICommandOutput> ExecuteAsync(CancellationToken ct);
    }
}
