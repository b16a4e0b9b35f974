/*
 * Handles the tamper input while it is normal: a Trouble or Active report switches the owning
 * machine to that state, and a repeated Normal or any other value is ignored.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;

namespace Lantedor.AccessControl.Extensions.HID.VertX.TamperStateMachine
{
    class TamperStateNormal : ITamperState
    {
        readonly TamperStateMachine m_owner;

        public InputState State
        {
            get { return InputState.Normal; }
        }

        public TamperStateNormal(TamperStateMachine owner)
        {
            m_owner = owner;
        }

        public void Enter()
        {
            ;
        }

        public void Leave()
        {
            ;
        }

        /// <summary>
        /// Returns true only when a switch was made. actualState comes from the owner afterwards,
        /// so Active received gives Active and true, while Normal received gives Normal and false.
        /// </summary>
        public bool ProcessTamperChange(InputState receivedState, out InputState actualState)
        {
            bool stateHasChanged = false;
            switch (receivedState)
            {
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
