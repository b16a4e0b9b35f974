// Stand-in for the host workspace's built-in command ids. The product's ids are not in this tree: each id here is made
// from the command's name (an MD5 of "WorkspaceCommands.<name>"), distinct and stable, and matches nothing real.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Epsilon.Common.Interfaces.Commands
{
    public static class WorkspaceCommands
    {
        public static readonly Guid BrowseVault = Named("BrowseVault");

        public static readonly Guid ChangePassword = Named("ChangePassword");

        public static readonly Guid Commit = Named("Commit");

        public static readonly Guid DisplayAbout = Named("DisplayAbout");

        public static readonly Guid DisplayContent = Named("DisplayContent");

        public static readonly Guid GrantVideoPermission = Named("GrantVideoPermission");

        public static readonly Guid Help = Named("Help");

        public static readonly Guid LaunchAccessTroubleshooterTool = Named("LaunchAccessTroubleshooterTool");

        public static readonly Guid LaunchApplication = Named("LaunchApplication");

        public static readonly Guid LaunchCopyConfigTool = Named("LaunchCopyConfigTool");

        public static readonly Guid LaunchDiagnosticDataCollectionTool = Named("LaunchDiagnosticDataCollectionTool");

        public static readonly Guid LaunchExportTool = Named("LaunchExportTool");

        public static readonly Guid LaunchImportTool = Named("LaunchImportTool");

        public static readonly Guid LaunchLantedorVideoPlayer = Named("LaunchLantedorVideoPlayer");

        public static readonly Guid LaunchMoveUnitTool = Named("LaunchMoveUnitTool");

        public static readonly Guid LaunchPrivilegeTroubleshooterTool = Named("LaunchPrivilegeTroubleshooterTool");

        public static readonly Guid LaunchUnitDiscoveryTool = Named("LaunchUnitDiscoveryTool");

        public static readonly Guid LaunchUnitReplacementTool = Named("LaunchUnitReplacementTool");

        public static readonly Guid ReportIncident = Named("ReportIncident");

        public static readonly Guid Rollback = Named("Rollback");

        public static readonly Guid ShowThreats = Named("ShowThreats");

        public static readonly Guid ShowVideoPreview = Named("ShowVideoPreview");

        public static readonly Guid ViewDatabaseActionStatus = Named("ViewDatabaseActionStatus");

        public static readonly Guid ViewFirmwareUpgradeStatus = Named("ViewFirmwareUpgradeStatus");

        private static Guid Named(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("WorkspaceCommands." + name)));
            }
        }

        public static readonly Guid StartRecordingRecursive = Named("StartRecordingRecursive");

        public static readonly Guid TogglePack = Named("TogglePack");

        public static readonly Guid ToggleExpandTile = Named("ToggleExpandTile");

        public static readonly Guid ModifyPattern = Named("ModifyPattern");

        public static readonly Guid SynchronizeVideo = Named("SynchronizeVideo");

        public static readonly Guid ClearAllTiles = Named("ClearAllTiles");

        public static readonly Guid ClearTile = Named("ClearTile");

        public static readonly Guid ToggleFullscreenTile = Named("ToggleFullscreenTile");

        public static readonly Guid NavigateBackTile = Named("NavigateBackTile");

        public static readonly Guid NavigateForwardTile = Named("NavigateForwardTile");

        public static readonly Guid NavigateHomeTile = Named("NavigateHomeTile");

        public static readonly Guid ReloadTile = Named("ReloadTile");

        public static readonly Guid ToggleStartStopCyclingAll = Named("ToggleStartStopCyclingAll");

        public static readonly Guid ToggleStartStopCycling = Named("ToggleStartStopCycling");

        public static readonly Guid GotoPrevContentInCycle = Named("GotoPrevContentInCycle");

        public static readonly Guid GotoPrevContentInCycleAll = Named("GotoPrevContentInCycleAll");

        public static readonly Guid GotoNextContentInCycle = Named("GotoNextContentInCycle");

        public static readonly Guid GotoNextContentInCycleAll = Named("GotoNextContentInCycleAll");

        public static readonly Guid ToggleAlarmTracking = Named("ToggleAlarmTracking");

        public static readonly Guid ToggleTracking = Named("ToggleTracking");

        public static readonly Guid RecordIncident = Named("RecordIncident");

        public static readonly Guid ShowCanvasAndReportPane = Named("ShowCanvasAndReportPane");

        public static readonly Guid CyclePatternNext = Named("CyclePatternNext");

        public static readonly Guid CyclePatternPrevious = Named("CyclePatternPrevious");

        public static readonly Guid SelectTilePattern = Named("SelectTilePattern");

        public static readonly Guid ForwardAll = Named("ForwardAll");

        public static readonly Guid JumpBackwardAll = Named("JumpBackwardAll");

        public static readonly Guid JumpForwardAll = Named("JumpForwardAll");

        public static readonly Guid NextFrameAll = Named("NextFrameAll");

        public static readonly Guid PlayPauseAll = Named("PlayPauseAll");

        public static readonly Guid PreviousFrameAll = Named("PreviousFrameAll");

        public static readonly Guid PuzzleMoi = Named("PuzzleMoi");

        public static readonly Guid RewindAll = Named("RewindAll");

        public static readonly Guid SaveSnapshotAll = Named("SaveSnapshotAll");

        public static readonly Guid SelectNextTile = Named("SelectNextTile");

        public static readonly Guid SelectPreviousTile = Named("SelectPreviousTile");

        public static readonly Guid SelectTile = Named("SelectTile");

        public static readonly Guid SetPlaybackSpeedAll = Named("SetPlaybackSpeedAll");

        public static readonly Guid ShowOnlyCanvasPane = Named("ShowOnlyCanvasPane");

        public static readonly Guid ShowOnlyReportPane = Named("ShowOnlyReportPane");

        public static readonly Guid ShowOriginalStreams = Named("ShowOriginalStreams");

        public static readonly Guid StartTalkAll = Named("StartTalkAll");

        public static readonly Guid StopCycling = Named("StopCycling");

        public static readonly Guid StopCyclingAll = Named("StopCyclingAll");

        public static readonly Guid StopTalkAll = Named("StopTalkAll");

        public static readonly Guid SwitchLiveVideoAll = Named("SwitchLiveVideoAll");

        public static readonly Guid ToggleListenAll = Named("ToggleListenAll");

        public static readonly Guid TogglePropertiesPane = Named("TogglePropertiesPane");

        public static readonly Guid ToggleRecordingAll = Named("ToggleRecordingAll");

        public static readonly Guid ToggleShowTilesOnly = Named("ToggleShowTilesOnly");

        public static readonly Guid ToggleSlowMotionAll = Named("ToggleSlowMotionAll");

        public static readonly Guid ToggleTalkAll = Named("ToggleTalkAll");

        public static readonly Guid ToggleTailing = Named("ToggleTailing");

        public static readonly Guid ShuntDoorReaderOut = Named("ShuntDoorReaderOut");

        public static readonly Guid RemoveShuntDoorReaderOut = Named("RemoveShuntDoorReaderOut");

        public static readonly Guid ShuntDoorReaderIn = Named("ShuntDoorReaderIn");

        public static readonly Guid RemoveShuntDoorReaderIn = Named("RemoveShuntDoorReaderIn");
    }
}
