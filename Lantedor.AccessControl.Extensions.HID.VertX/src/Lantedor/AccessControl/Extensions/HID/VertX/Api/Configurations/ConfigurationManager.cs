/*
 * Specializes the shared configuration manager base for one device extension. Expansion-type and
 * firmware-location queries go to the extension's communication client. On BoardX boards it
 * re-applies interface-board settings when they no longer match what was discovered. Trace
 * messages from its file cache reach subscribers of its own Trace event. When
 * ResetTelnetConnectionOnSync is on, a sync start reconnects the extension and a sync stop
 * disconnects it, so the two calls bracket each sync.
 */
using System.Collections.Generic;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.Interfaces;

using Lantedor.Sentinel.DeviceExtension.VertX;
using Lantedor.Sentinel.DeviceExtension.VertX.Api;
using Lantedor.Sentinel.DeviceExtension.VertX.Api.Configurations;

using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Api.Configurations
{
    public sealed class ConfigurationManager : ConfigurationManagerBase
    {
        #region Properties

        /// <summary>
        /// Each read re-checks the extension; with none set it returns a newly created null client,
        /// so this property never yields null and no fallback instance is reused.
        /// </summary>
        internal IFileTransferClient FileTransferClient => this.m_oExtension != null ? ((Extension)this.m_oExtension).FileTransferClient : new Helpers.NullFileTransferClient();

        /// <summary>
        /// Same fallback as FileTransferClient: each read without an extension creates a new null
        /// communication client.
        /// </summary>
        internal ICommunicationClient CommunicationClient => this.m_oExtension != null ? ((Extension)this.m_oExtension).CommunicationClient : new Helpers.NullCommunicationClient();

        #endregion
        #region Events

        public event VoidDelegate<string> Trace;

        #endregion
        #region Constructors

        public ConfigurationManager(IVertXCardBuilder cardBuilder, VertXApiWrapper oVertXManager, Extension extension, IDatastoreProxy proxy, IAccessControlDataModel dataModel) : base( cardBuilder, oVertXManager, extension, proxy, dataModel )
        {
            this.m_fileCache = new FileCache( this );
            // Subscribing right after creation routes the cache's Trace messages to
            // FileCache_Trace before any cache work starts.
            this.m_fileCache.Trace += this.FileCache_Trace;
            this.m_oDataBase = new Database( cardBuilder, this );
        }

        #endregion

        #region Methods

        public override ExpansionType GetExpansionType()
        {
            return this.CommunicationClient.GetExpansionType();
        }

        public override void DiscoverHidInterfaces( HashSet<GatewayTask> tasksToBeRestarted )
        {
            // Only BoardX boards are checked; for any other board type tasksToBeRestarted is left
            // untouched.
            if( this.m_eBoardType == BoardType.BoardX )
            {
                // Assigned before IsValid is read, so the check below sees the latest discovery.
                this.m_oInterfaceBoards.DiscoveredInterfaces = this.m_oDiscoveredInterfaces;

                if( !this.m_oInterfaceBoards.IsValid )
                {
                    ExtensionManager.Instance.Trace( this.VertXManager.ShortMacAddress, "Interface boards configuration changes detected. (Request RS485 restart)" );

                    // On a mismatch the interfaces are overwritten from the firmware location,
                    // then saved with the caller's restart set; being a HashSet, a task added
                    // twice is kept once.
                    this.m_oInterfaceBoards.OverwriteInterfaces( this.CommunicationClient.GetFirmwareLocation() );
                    this.m_oInterfaceBoards.SaveConfig( tasksToBeRestarted );
                }
                else
                {
                    ExtensionManager.Instance.Trace( this.VertXManager.ShortMacAddress, "Interface boards configuration is the same. (No RS485 restart needed)" );
                }
            }
        }

        public override void OnTrace( string sMessage )
        {
            this.Trace?.Invoke( sMessage );
        }

        public override void OnSyncStart()
        {
            // With the setting on, each sync starts on a fresh Telnet session; otherwise the
            // existing connection is kept.
            if( VertXConfiguration.Config.ResetTelnetConnectionOnSync )
            {
                ((Extension)this.m_oExtension).Reconnect();
            }
        }

        public override void OnSyncStop()
        {
            if( VertXConfiguration.Config.ResetTelnetConnectionOnSync )
            {
                ((Extension)this.m_oExtension).Disconnect();
            }
        }

        #endregion
    }
}
