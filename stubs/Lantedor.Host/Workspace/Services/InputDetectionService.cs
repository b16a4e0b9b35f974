// Stand-in for the host workspace's InputDetectionService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Input;

namespace Lantedor.Workspace.Services
{
    public class InputDetectionService : Lantedor.Platform.Interfaces.Services.IInputDetectionService
    {
        private readonly List<IInputListener> m_listeners = new List<IInputListener>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IInputListener> Listeners => m_listeners.AsReadOnly();

        public void RegisterInputListener(IInputListener item)
        {
            if (!m_listeners.Contains(item))
            {
                m_listeners.Add(item);
            }
        }

        public void UnregisterInputListener(IInputListener item)
        {
            m_listeners.Remove(item);
        }

        /// <summary>Whether the user is idle (no input for a while).</summary>
        public bool IsIdle { get; set; }

        /// <summary>Ends the idle state.</summary>
        public void ResumeFromIdle()
        {
            IsIdle = false;
        }
    }
}
