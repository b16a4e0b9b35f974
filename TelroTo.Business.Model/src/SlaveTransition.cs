/*
 * Associates a name with the transition state recorded for it.
 */
namespace TelroTo.Business.Model
{
    public class SlaveTransition
    {
        public string Name { get; set; }

        public SlaveTransitionState TransitionState { get; set; }
    }
}
