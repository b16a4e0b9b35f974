/*
 * Exception carrying an integer error code. ToString adds the code under a "Details:" heading
 * after the standard exception text.
 */
using System;
using System.Text;

namespace TelroTo.Common.Exceptions
{
    public class MachineEnrollmentException : Exception
    {
        public int ErrorCode { get; }

        /// <summary>
        /// With no message, the base class supplies its default message, so the error code is the
        /// only specific information.
        /// </summary>
        public MachineEnrollmentException(int errorCode)
        {
            this.ErrorCode = errorCode;
        }

        public MachineEnrollmentException(int errorCode, string message) : base(message)
        {
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// For ErrorCode 7, the output is the base text, then "Details:" on a new line, then
        /// "ErrorCode: 7".
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder(base.ToString());

            result.AppendLine(Environment.NewLine + "Details:");
            result.AppendLine($"{nameof(this.ErrorCode)}: {this.ErrorCode}");

            return result.ToString();
        }
    }
}
