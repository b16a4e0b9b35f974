/*
 * Declares an internal asynchronous factory producing an offline synchronization workflow for one
 * id, from a datastore proxy, a sync context and synchronization info.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using System.Threading.Tasks;

    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    interface ISynchronizationWorkflowFactory
    {
        Task<DeviceExtensionBase.IOfflineSynchronizationWorkflow> Create(Guid Id, IDatastoreProxy syncProxy, SyncContext syncContext, IOfflineSynchronizationInfo syncInfo);
    }
}
