// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileState (the state of one tile: its content).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileState
    {
        ITileContentGroup Content { get; set; }

        event System.EventHandler ContentChanged;
        event System.EventHandler IsSelectedChanged;
        event System.EventHandler IsExpandedChanged;
        event System.EventHandler IsTrackingChanged;
        event System.EventHandler IsAlarmArmedChanged;
        event System.EventHandler IsTailingChanged;
        event System.EventHandler IsContentCyclingChanged;
        event System.EventHandler GotoNextContentInCycle;
        event System.EventHandler GotoPrevContentInCycle;
        event System.EventHandler<CoerceContentEventArgs> CoerceContent;
        event System.EventHandler<Lantedor.Synergis.Common.Interfaces.Remoting.CommandExecutedEventArgs> CommandExecuted;
        event System.EventHandler<Lantedor.Synergis.Common.Interfaces.Remoting.ModifiedEventArgs> Modified;

        bool IsSelected { get; set; }
        bool IsExpanded { get; set; }
        bool IsTracking { get; set; }
        bool IsAlarmArmed { get; set; }
        bool IsContentCycling { get; set; }
        bool IsLocked { get; set; }
        bool IsStandalone { get; set; }
        bool IsHistoryEnabled { get; set; }
        bool ShouldExpand { get; set; }
        bool IsRecordingIncident { get; set; }
        bool ShowOriginalStream { get; set; }
        bool IsSerializable { get; }
        ITileContentGroup HomeContent { get; set; }
        ITileContentGroup PreviousContent { get; set; }
        ITileContentGroup PreviousEventContent { get; set; }
        System.Collections.ObjectModel.ReadOnlyCollection<ITileContentGroup> History { get; }
        System.DateTime? Timestamp { get; }

        void Blink();
        void ClearTileState();
        void CompleteIncidentRecording();
        void GotoNextContentInTileCycle();
        void GotoPrevContentInTileCycle();
        void ReloadContent(ITileContentGroup content);
        void ResetHistory(ITileContentGroup content);
        void StopTileCycling();
    
        /// <summary>A copy of the state (its content and flags).</summary>
        ITileState Clone();
    }
}
