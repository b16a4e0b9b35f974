namespace Lantedor.UnitAssistant.Interface.Monitor
{
    using global::Lantedor.UnitAssistant.Interface.Services;

    using System;

    /// <summary>
    /// Monitors change in role activeness state.
    /// </summary>
    public interface IRoleActivenessMonitor
    {
        /// <summary>
        /// Occurs when [role activated].
        /// </summary>
        event EventHandler<RoleActivenessChangedEventArgs> RoleActivated;

        /// <summary>
        /// Occurs when [role deactivated].
        /// </summary>
        event EventHandler<RoleActivenessChangedEventArgs> RoleDeactivated;
    }
}
