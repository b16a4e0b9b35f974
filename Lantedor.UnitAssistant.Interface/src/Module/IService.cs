using Lantedor.Synergis.Routables.Actions;
using System;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Interface.Module
{
    /// <summary>
    /// Defines the functionality of a UnitAssistant service.
    /// </summary>
    public interface IService : IDisposable
    {
        /// <summary>
        /// Gets the first call to start this service.
        /// </summary>
        /// <returns>AN asynchronous operation.</returns>
        Task InitializeAsync();

        /// <summary>
        /// Part of the service lifecycle alongside InitializeAsync and Unregister. Their required
        /// order is defined by implementers and callers.
        /// </summary>
        void Register();

        /// <summary>
        /// Counterpart to Register, so implementations should undo whatever Register set up.
        /// </summary>
        void Unregister();

        /// <summary>
        /// Processes the given routable action.
        /// </summary>
        /// <param name="action">Routable action that was received by service.</param>
        /// <returns><value>True</value> to indicate that the RoutableAction was correctly handled by the service; <value>False</value> otherwise.</returns>
        bool ProcessAction(RoutableAction action);
    }
}
