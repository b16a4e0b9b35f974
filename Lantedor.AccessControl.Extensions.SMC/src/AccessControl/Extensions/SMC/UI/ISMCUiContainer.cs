namespace Lantedor.AccessControl.Extensions.SMC.UI
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.DeviceExtension;
    using Lantedor.Sentinel.DeviceExtension.SMC;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Represents a UI that contains other UI elements
    /// </summary>
    public interface ISMCUiContainer : IWorkspaceUnitConfigUI
    {
        /// <summary>
        /// The specifcs of containing device/role
        /// </summary>
        SMCDescriptor Descriptor { get; set; }

        /// <summary>
        /// The device proxy being configured
        /// </summary>
        IBOAccessControlUnit ProxyUnit { get; }

        /// <summary>
        /// Informs the SMCExtension framework that there are unsaved changes
        /// </summary>
        bool Dirty { set; }

        /// <summary>
        /// The workspace hosting this UI
        /// </summary>
        IWorkspace Workspace { get; }
    }
}
