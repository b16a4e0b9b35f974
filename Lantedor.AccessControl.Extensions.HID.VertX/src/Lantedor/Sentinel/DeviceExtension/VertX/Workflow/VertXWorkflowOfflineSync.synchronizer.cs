/*
 * Supplies the VertX-specific hooks of an offline synchronization. When the
 * ResetTelnetConnectionOnSync setting is on, OnStart rebuilds the telnet connection before the
 * sync and OnEnd drops both the communication and file transfer clients after it.
 * SetAvailableMemory reads the device's free memory through the communication client.
 */
using System.Text;
using Lantedor.AccessControl.Extensions.HID.VertX.Api.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.Sentinel.Resources;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Sentinel.DeviceExtension.VertX.Api;

namespace Lantedor.Sentinel.DeviceExtension.VertX.Workflow
{
    public class VertXWorkflowOfflineSynchronizer : VertXWorkflowOfflineSync
    {
        protected override void OnStart()
        {
            if (VertXConfiguration.Config.ResetTelnetConnectionOnSync)
            {
                Trace("Resetting the telnet connection");
                // A failed reconnect aborts the sync with a localized OfflineSyncException instead
                // of running on the old connection.
                if (!((Extension)m_oExtension).Reconnect())
                {
                    throw new OfflineSyncException(TLanguage.GetString(1788));
                }
            }
        }

        protected override void OnEnd()
        {
            // Disconnects only under the same setting that triggered the reconnect in OnStart, so
            // the connections stay open when the setting is off.
            if (VertXConfiguration.Config.ResetTelnetConnectionOnSync)
            {
                ((ConfigurationManager)m_oConfigManager).CommunicationClient.Disconnect();
                ((ConfigurationManager)m_oConfigManager).FileTransferClient.Disconnect();
            }
        }

        protected override void SetAvailableMemory()
        {
            // Queries the device each time this hook runs; the cast requires the manager to be a
            // ConfigurationManager at runtime.
            AvailableMemory = ((ConfigurationManager)m_oConfigManager).CommunicationClient.GetAvailableMemory();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VertXWorkflowOfflineSynchronizer"/> class
        /// </summary>
        public VertXWorkflowOfflineSynchronizer(OfflineSynchronizationInfo oSyncInfo, ConfigurationManager oConfigManager, IDatastoreProxy oProxy,
            IAccessControlDataModel dataModel, Extension oExtension)
            : base(oSyncInfo, oConfigManager, oProxy, dataModel, oExtension)
        {
            
        }
    }
}
