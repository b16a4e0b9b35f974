using System;
using System.Runtime.Serialization;

using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Serialization;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Event arguments class for keyboard ptz command event.
    /// </summary>
    [DataContract]
    [BackwardCompatibilityIgnore(true)]
    public class KeyboardPtzCommandReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the argument 1.
        /// </summary>
        /// <value>
        /// The argument 1.
        /// </value>
        [DataMember]
        public int Arg1 { get; set; }

        /// <summary>
        /// Gets or sets the argument 2.
        /// </summary>
        /// <value>
        /// The argument 2.
        /// </value>
        [DataMember]
        public int Arg2 { get; set; }

        /// <summary>
        /// Gets or sets the camera number.
        /// </summary>
        /// <value>
        /// The camera number.
        /// </value>
        [DataMember]
        public int CameraNumber { get; set; }

        /// <summary>
        /// Gets or sets the type of the PTZ command.
        /// </summary>
        /// <value>
        /// The type of the PTZ command.
        /// </value>
        [DataMember]
        public PtzCommandType PtzCommandType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [return value].
        /// </summary>
        /// <value>
        /// <c>true</c> if [return value]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ReturnValue { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardPtzCommandReceivedEventArgs"/> class.
        /// </summary>
        /// <param name="commandTypeCode">The command type code.</param>
        /// <param name="arg1">The arg 1.</param>
        /// <param name="arg2">The arg 2.</param>
        /// <param name="cameraNumber">The camera number.</param>
        public KeyboardPtzCommandReceivedEventArgs(PtzCommandType commandTypeCode, int arg1, int arg2, int cameraNumber)
        {
            // The parameter order is command, arg1, arg2, cameraNumber. This differs from the
            // order of the properties, so callers must take care not to swap the camera number
            // with an argument.
            PtzCommandType = commandTypeCode;
            Arg1 = arg1;
            Arg2 = arg2;
            // ReturnValue keeps its default of false until a handler reports that it handled the
            // command.
            CameraNumber = cameraNumber;
        }
    }
}
