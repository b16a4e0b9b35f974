using System;
using System.Runtime.Serialization;

using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Arguments for the <see cref="IInputUnitImpl.InputPinStateChanged"/> callback.
    /// </summary>
    [DataContract]
    public class InputPinStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The ID of the input pin that changed state
        /// </summary>
        [DataMember]
        public Guid InputId { get; set; }

        /// <summary>
        /// The new input pin state
        /// </summary>
        [DataMember]
        public InputState InputState { get; set; }

        /// <summary>
        /// Constructs <see cref="InputPinStateChangedEventArgs"/>.
        /// </summary>
        /// <param name="inputId">Indicates the ID of the input pin that changed state.</param>
        /// <param name="inputState">Indicates the new input pin state.</param>
        public InputPinStateChangedEventArgs(Guid inputId, InputState inputState)
            : base()
        {
            // The state is stored as given; no check ties it to the previous state of the pin.
            this.InputId = inputId;
            this.InputState = inputState;
        }
    }
}
