using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.ArchiveTransfer;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.VideoSurveillance.Common.Enumerations;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// This service manage the call to different platform service from UI based on requested status
    /// It also retrieve the results from the service and serve it when the Interface request a status.
    /// </summary>
    public interface IArchiveTransferService : IService, IWorkspaceExtension
    {
        /// <summary>
        /// Request all the role's camera archives results.
        /// </summary>
        /// <param name="includedEntities">Included cameras and group of cameras.</param>
        /// <param name="excludedEntities">Excluded cameras, considered only if group of cameras are included.</param>
        /// <param name="restoreType">Restore or transfer operation </param>  
        /// <param name="customAgentId">The custom aganet guid (used only when restore type == custom)</param>
        /// <param name="customPath">The path (used only when restore type == custom)</param>
        /// <param name="startTime">Start time of the restore request.</param>
        /// <param name="endTime">End time of the restore request.</param>
        void GetBackups(IList<Guid> includedEntities, IList<Guid> excludedEntities, RestoreType restoreType,
            Guid customAgentId, string customPath, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Cancels backup query
        /// </summary>
        void CancelBackupQuery();

        /// <summary>
        /// Request the archive transfer for all agents on the unit id in parameter.
        /// </summary>
        void StartTransfer(IEnumerable<Guid> transferGroupIds);

        /// <summary>
        /// Request the archive transfer for the given transfer group.
        /// </summary>
        void StartTransfer(Guid transferGroupId);

        /// <summary>
        /// Manual transfer archives for specific camera.
        /// </summary>
        void StartManualTransfer(Guid transferGroupId, RoutableAction action);

        /// <summary>
        /// Start the restore of the archived archives.
        /// </summary>
        /// <param name="restores">Agent to start restore.</param>
        /// <param name="protectionPeriod">The protection time</param>
        void StartRestore(IList<ArchiveInfo> restores, TimeSpan protectionPeriod);

        /// <summary>
        /// Request the tranfer of the roles associated to the given unit id to stop restoring.
        /// </summary>
        void StopTransfer(IEnumerable<Guid> transferGroupIds);

        /// <summary>
        /// Request the transfer of the given transfer group to stop.
        /// </summary>
        void StopTransfer(Guid transferGroupId);

        /// <summary>
        /// Requests the role associated to the given restore id to stop restoring.
        /// </summary>
        /// <param name="restoreId">Video unit id.</param>
        /// <param name="agentIds">Guids of the archiver of which to stop restoring on. Null to stop on all.</param>
        void StopRestore(Guid restoreId, IEnumerable<Guid> agentIds);

        /// <summary>
        /// Start the Archived transfer monitoring thread
        /// </summary>
        void StartMonitoringTransferDetails(Guid transferGroupId);

        /// <summary>
        /// Stop the Archived transfer monitoring thread
        /// </summary>
        void StopMonitoringTransferDetails();

        /// <summary>
        /// Opens the archives restore dialog
        /// </summary>
        void ShowRestoreArchivesDlg();

        /// <summary>
        /// Opens the manual archives transfer dialog
        /// </summary>
        void ShowManualTransferDlg();

        /// <summary>
        /// Opens the archive transfer details dialog
        /// </summary>
        void ShowTransferGroupDetailsDlg(Guid transferGroupId);

        /// <summary>
        /// Start the Archived transfer monitoring thread
        /// </summary>
        void StartMonitoringTransferGroups();

        /// <summary>
        /// Stop the Archived transfer monitoring thread
        /// </summary>
        void StopMonitoringTransferGroups();

        /// <summary>
        /// Invoked when backup results are received.
        /// </summary>
        event BackupResultsEventHandler BackupResultsReceived;
        
        /// <summary>
        /// Invoked when the state of archive transfers has changed.
        /// </summary>
        event TransferStateEventHandler TransferDetailsStateChanged;
        
        /// <summary>
        /// Invoked when the state archive transfers groups has changed.
        /// </summary>
        event TransferStateEventHandler TransferGroupsStateChanged;
        
        /// <summary>
        /// Invoked when an archive transfer group has been removed
        /// (for instance when a camera or is role have been deleted).
        /// </summary>
        event TransferRemovedEventHandler TransferGroupsRemoved;
    }
}
