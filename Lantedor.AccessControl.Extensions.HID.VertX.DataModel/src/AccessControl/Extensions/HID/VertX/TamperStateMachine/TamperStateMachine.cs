/*
 * Tracks the tamper input as a current state object that decides, for each received report,
 * whether to switch. The machine holds that state, applies incoming reports one at a time under a
 * single lock, and offers the Goto methods that the states call back into. A new machine starts in
 * the initial state, which reports OffTrouble.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;

namespace Lantedor.AccessControl.Extensions.HID.VertX.TamperStateMachine
{
    public class TamperStateMachine
    {
        ITamperState m_state;

        public InputState ActualState
        {
            get { return m_state.State; }
        }

        private readonly object m_lock = new object();

        public TamperStateMachine()
        {
            m_state = new TamperStateInitial(this);

            m_state.Enter();
        }

        /// <summary>
        /// The lock is held for the whole call, including any Goto transition the current state
        /// triggers, so concurrent reports are applied one after another.
        /// </summary>
        public bool ProcessTamperChange(InputState receivedState, out InputState actualState)
        {
            lock (m_lock)
            {
                return m_state.ProcessTamperChange(receivedState, out actualState);
            }
        }

        // State Machine API

        public void GotoStateNormal()
        {
            var newState = new TamperStateNormal(this);
            var oldState = m_state;
            // The new state is installed before Leave and Enter run, so ActualState already
            // returns the new state when the calling state reads it after this returns.
            m_state = newState;

            oldState.Leave();
            newState.Enter();
        }

        public void GotoStateTrouble()
        {
            var newState = new TamperStateTrouble(this);
            var oldState = m_state;
            m_state = newState;

            oldState.Leave();
            newState.Enter();
        }

        public void GotoStateActive()
        {
            var newState = new TamperStateActive(this);
            var oldState = m_state;
            m_state = newState;

            oldState.Leave();
            newState.Enter();
        }
    }
}
