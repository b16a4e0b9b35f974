namespace Lantedor.UnitAssistant.Interface.Module
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a class that wants to run actions at various times.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public interface IModuleBootstrap : IDisposable
    {
        /// <summary>
        /// Loads the persisted settings.
        /// </summary>
        Task BootstrapAsync(CancellationToken ct);
    }
}
