using Lantedor.Synergis.Routables.Actions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Interface.Module
{
    /// <summary>
    /// Defines standard operations that any UnitAssistant module must implement.
    /// </summary>
    public interface IModule : IDisposable
    {
        /// <summary>
        /// Gets this module's unique name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Initializes the module asynchronously.
        /// </summary>
        /// <returns></returns>
        Task InitializeAsync();

        /// <summary>
        /// Processes the given routable action.
        /// </summary>
        /// <param name="action">Routable action that was received by module.</param>
        /// <returns><value>True</value> to indicate that the RoutableAction was correctly handled by the module; <value>False</value> otherwise.</returns>
        bool ProcessAction(RoutableAction action);

        /// <summary>
        /// Signifies whether a module supports workers agents.
        /// When true in RoleConnectionManager, the agent will be provided to the module.
        /// When false, the agent will be null in RoleConnectionManager.
        /// </summary>
        bool SupportsWorkerAgents { get; }

        /// <summary>
        /// Gets the list of services managed by this module.
        /// </summary>
        IList<IService> Services { get; }
    }
}
