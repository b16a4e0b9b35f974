/*
 * Transition states are numbered zero to four, with None as the default.
 */
namespace TelroTo.Business.Model
{
    public enum SlaveTransitionState
    {
        None,
        Waiting,
        Completed,
        RecruitCompleted,
        RecruitNotStarted
    }
}
