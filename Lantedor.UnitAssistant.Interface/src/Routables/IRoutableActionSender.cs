using Lantedor.Synergis.Routables.Actions;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Interface.Routables
{
    /// <summary>
    /// Interface representing an actor capable to send a routable action.
    /// </summary>
    public interface IRoutableActionSender
    {
        /// <summary>
        /// Sends the specified routable action.
        /// </summary>
        /// <param name="routableAction">The routable action that will be sent.</param>
        /// <returns>The task performing this operation.</returns>
        Task SendAsync(RoutableAction routableAction);
    }
}
