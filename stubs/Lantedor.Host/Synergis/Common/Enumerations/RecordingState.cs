// Stand-in for the host platform's recording state (Lantedor.Synergis.Common.Enumerations.RecordingState),
// read by 044's archiver events and 045's video tiles.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum RecordingState
    {
        Off,
        On,
        AboutToStop,
        Automatic,
        AutomaticManualOverride,
        FullRecording,
        InternalRecording,
        ManualOverride,
        NoConnectionToSource,
        NotRecording,
        RecordOnActivity,
        RecordOnMotion,
        Recording,
        TriggerRecordingWithId,
        Unknown,
        Started,
    }
}
