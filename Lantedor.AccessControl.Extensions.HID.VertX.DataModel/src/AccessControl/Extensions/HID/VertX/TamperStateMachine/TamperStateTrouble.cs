/*
 * Handles the tamper input while it is in trouble: an OffTrouble report returns the machine to
 * Normal and an Active report makes it Active. Other reports, Normal included, leave it in
 * Trouble.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;

namespace Lantedor.AccessControl.Extensions.HID.VertX.TamperStateMachine
{
    class TamperStateTrouble : ITamperState
    {
        readonly TamperStateMachine m_owner;

        public InputState State
        {
            get { return InputState.Trouble; }
        }

        public TamperStateTrouble(TamperStateMachine owner)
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
        /// Returns true only on a switch. For example, OffTrouble received moves to Normal and
        /// reports Normal with true, whereas Trouble received reports Trouble with false.
        /// </summary>
        public bool ProcessTamperChange(InputState receivedState, out InputState actualState)
        {
            bool stateHasChanged = false;
            switch (receivedState)
            {
                case InputState.OffTrouble:
                    stateHasChanged = true;
                    m_owner.GotoStateNormal();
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
