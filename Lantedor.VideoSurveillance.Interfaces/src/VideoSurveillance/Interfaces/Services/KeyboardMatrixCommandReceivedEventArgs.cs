using System;
using System.Runtime.Serialization;

using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Serialization;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Event arguments class for keyboard matrix command event.
    /// </summary>
    [DataContract]
    [BackwardCompatibilityIgnore(true)]
    public class KeyboardMatrixCommandReceivedEventArgs : EventArgs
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
        /// Gets or sets the matrix command.
        /// </summary>
        /// <value>
        /// The matrix command.
        /// </value>
        [DataMember]
        public MatrixCommand MatrixCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardMatrixCommandReceivedEventArgs"/> class.
        /// </summary>
        /// <param name="commandTypeCode">The command type code.</param>
        /// <param name="arg1">The arg 1.</param>
        /// <param name="arg2">The arg 2.</param>
        public KeyboardMatrixCommandReceivedEventArgs(MatrixCommand commandTypeCode, int arg1, int arg2)
        {
            // Arg1 and Arg2 are passed on without any check. Their meaning depends on
            // MatrixCommand.
            MatrixCommand = commandTypeCode;
            Arg1 = arg1;
            Arg2 = arg2;
        }
    }
}
