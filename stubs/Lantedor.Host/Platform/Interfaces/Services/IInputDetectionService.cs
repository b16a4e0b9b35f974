// Stand-in for the host workspace's input detection service.
using System;
using Lantedor.Platform.Interfaces.Input;
using Lantedor.Workspace.Services;

namespace Lantedor.Platform.Interfaces.Services
{
    public interface IInputDetectionService : IService
    {
        void RegisterInputListener(IInputListener listener);

        void UnregisterInputListener(IInputListener listener);

        /// <summary>Ends the idle state, as if the user had just given input.</summary>
        void ResumeFromIdle();
    }
}
