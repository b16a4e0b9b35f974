/*
 * Handles the tamper input while it is reported active: a Normal or Trouble report moves the
 * owning machine to that state, and any other report, including Active again, leaves it where it
 * is.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
namespace Lantedor.AccessControl.Extensions.HID.VertX.TamperStateMachine
{
    class TamperStateActive : ITamperState
    {
        readonly TamperStateMachine m_owner;

        public InputState State
        {
            get { return InputState.Active; }
        }

        public TamperStateActive(TamperStateMachine owner)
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
        /// Returns true only when a switch was made. actualState is read from the owner after the
        /// switch, so it shows the new state: Trouble received gives Trouble and true, while Active
        /// received gives Active and false.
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
            }

            actualState = m_owner.ActualState;
            return stateHasChanged;
        }
    }
}
