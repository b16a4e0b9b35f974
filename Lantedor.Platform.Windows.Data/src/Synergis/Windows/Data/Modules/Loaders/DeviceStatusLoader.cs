/*
 * Registers device status objects with the workspace's device status service and unregisters them
 * on unload. The service is cached after the first successful lookup. Unlike most loaders here, it
 * calls no Initialize on the loaded object, and success depends only on whether the service can be
 * obtained.
 */
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load the <see cref="IDeviceStatus"/>.
    /// </summary>
    public sealed class DeviceStatusLoader : InstanceLoader<IDeviceStatus>
    {
        /// <summary>
        /// Cached service; while null, each access asks the workspace again.
        /// </summary>
        private IDeviceStatusService m_deviceStatusService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 3000; }
        }

        private IDeviceStatusService DeviceStatusService
        {
            get
            {
                if (m_deviceStatusService == null && Workspace != null)
                {
                    m_deviceStatusService = Workspace.Services.Get<IDeviceStatusService>();
                }

                return m_deviceStatusService;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public DeviceStatusLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <inheritdoc />
        protected override bool Load(IDeviceStatus instance)
        {
            bool result = false;

            // Success depends solely on the service being available.
            if (DeviceStatusService != null)
            {
                DeviceStatusService.RegisterDeviceStatus(instance);
                result = true;
            }

            return result;
        }

        /// <inheritdoc />
        protected override bool Unload(IDeviceStatus instance)
        {
            bool result = false;

            // Returns true whenever the service exists, whether or not this status was registered.
            if (DeviceStatusService != null)
            {
                DeviceStatusService.UnregisterDeviceStatus(instance);
                result = true;
            }

            return result;
        }
    }
}
