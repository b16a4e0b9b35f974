/*
 * Starting state of the tamper machine, reported as OffTrouble until a Normal, Trouble or Active
 * report moves the machine on.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
namespace Lantedor.AccessControl.Extensions.HID.VertX.TamperStateMachine
{
    class TamperStateInitial : ITamperState
    {
        readonly TamperStateMachine m_owner;

        public InputState State
        {
            get { return InputState.OffTrouble; }
        }

        public TamperStateInitial(TamperStateMachine owner)
        {
            m_owner = owner;
        }

        public void Enter()
        {
        }

        public void Leave()
        {
        }

        /// <summary>
        /// Any of Normal, Trouble or Active leaves the initial state and returns true. Any other
        /// value, such as OffTrouble, returns false with actualState still OffTrouble.
        /// </summary>
        public bool ProcessTamperChange(InputState receivedState, out InputState actualState)
        {
            bool stateHasChanged = false;
            switch (receivedState)
            {
                case InputState.Normal:
                    stateHasChanged = true;
                    m_owner.GotoStateNormal();
                    break;

                case InputState.Trouble:
                    stateHasChanged = true;
                    m_owner.GotoStateTrouble();
                    break;

                case InputState.Active:
                    stateHasChanged = true;
                    m_owner.GotoStateActive();
                    break;
            }

            actualState = m_owner.ActualState;
            return stateHasChanged;
        }
    }
}
