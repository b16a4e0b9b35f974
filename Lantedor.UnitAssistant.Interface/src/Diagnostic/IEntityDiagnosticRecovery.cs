namespace Lantedor.UnitAssistant.Interface.Diagnostic
{
    using global::Lantedor.UnitAssistant.Interface.Module;

    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides the ability to retry failed entity operations.
    /// Intended to be run afterwards entities have been reconnected, recreated or received configuration update.
    /// </summary>
    public interface IEntityDiagnosticRecovery
    {
        /// <summary>
        /// Raised when entity diagnostics are removed by recovery processes.
        /// </summary>
        event EventHandler DiagnosticsRecovered;

        /// <summary>
        /// Executes recovery by reapplying failed operations.
        /// </summary>
        /// <remarks>
        /// New <see cref="EntityDiagnostic"/> may be recorded by failed operations during recovery.
        /// Existing diagnostics are removed when recovered operation does not use failed entities.
        /// </remarks>
        Task ExecuteRecoveryAsync();
    }
}
