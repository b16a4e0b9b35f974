using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;

namespace Lantedor.AccessControl.Extensions.HID.VertX.TamperStateMachine
{
    /// <summary>
    /// Defines methods exposed by a state machine state.
    /// </summary>
    internal interface ITamperState
    {
        /// <summary>
        /// Gets the current state.
        /// </summary>
        InputState State { get; }

        /// <summary>
        /// Called by the state machine when entering a state.
        /// </summary>
        void Enter();

        /// <summary>
        /// Called by the state machine when leaving a state.
        /// </summary>
        void Leave();

        /// <summary>
        /// Processes a received state.
        /// </summary>
        /// <param name="receivedState"></param>
        /// <param name="actualState"></param>
        /// <returns>True if the state was processed as planned, false otherwise.</returns>
        bool ProcessTamperChange(InputState receivedState, out InputState actualState);
    }
}
