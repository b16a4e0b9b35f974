// Stand-in for the host platform's listener of input devices (keyboards, joysticks).
using System;

namespace Lantedor.Platform.Interfaces.Input
{
    public interface IInputListener
    {
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace);
    }
}
