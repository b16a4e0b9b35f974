// Stand-in for the host platform's setting of a door's held-open alarm: no events, events only, or events with the
// reader's buzzer and what silences it.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum DoorHeldBehavior
    {
        None = 0,
        SendEvents,
        BuzzerOnCardSwipeSilence,
        BuzzerOnCloseSilence,
    }
}
