using System;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Interface.Module
{
    /// <summary>
    /// Interface for controlling components.
    /// </summary>
    public interface IController : IDisposable
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        Task InitializeAsync();

        /// <summary>
        /// Sets the service of this component.
        /// </summary>
        /// <param name="service">Instance of <see cref="IService"/> to which this component belongs.</param>
        void SetService(IService service);
    }
}
