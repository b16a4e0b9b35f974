// Stand-in for the host workspace's DeviceStatusService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Workspace.Services
{
    public class DeviceStatusService : Lantedor.Synergis.Common.Interfaces.Services.IDeviceStatusService
    {
        private readonly List<IDeviceStatus> m_deviceStatuses = new List<IDeviceStatus>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IDeviceStatus> DeviceStatuses => m_deviceStatuses.AsReadOnly();

        public void RegisterDeviceStatus(IDeviceStatus item)
        {
            if (!m_deviceStatuses.Contains(item))
            {
                m_deviceStatuses.Add(item);
            }
        }

        public void UnregisterDeviceStatus(IDeviceStatus item)
        {
            m_deviceStatuses.Remove(item);
        }
    }
}
