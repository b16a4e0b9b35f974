using System;
using System.Runtime.Serialization;

using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Arguments for the <see cref="IOutputUnitImpl.OutputPinStateChanged"/> callback.
    /// </summary>
    [DataContract]
    public class OutputPinStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The ID of the output pin that changed state
        /// </summary>
        [DataMember]
        public Guid OutputId { get; set; }

        /// <summary>
        /// The new output pin state
        /// </summary>
        [DataMember]
        public OutputState OutputState { get; set; }

        /// <summary>
        /// Constructs <see cref="OutputPinStateChangedEventArgs"/>.
        /// </summary>
        /// <param name="outputId">Indicates the ID of the output pin that changed state.</param>
        /// <param name="outputState">Indicates the new output pin state.</param>
        public OutputPinStateChangedEventArgs(Guid outputId, OutputState outputState)
            : base()
        {
            // The state is stored as given; no check ties it to the previous state of the pin.
            this.OutputId = outputId;
            this.OutputState = outputState;
        }
    }
}
