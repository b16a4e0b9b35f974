/*
 * Six states, from Idle through waiting, preparing and displaying.
 */
namespace Lantedor.Synergis.Tiles
{
    public enum SequencerState
    {
        Idle,
        WaitingForBaseline,
        WaitingForPrepare,
        Preparing,
        WaitingForDisplay,
        Displaying,
    }
}
