/*
 * Base exception that carries an integer error code, which CertificateMismatchException uses.
 * ToString appends the code on its own line after the standard exception text.
 */
using System.Text;

namespace TelroTo.Common.Exceptions
{
    using System;

    public class ValidationException : Exception
    {
        public int ErrorCode { get; }

        public ValidationException(int errorCode)
        {
            this.ErrorCode = errorCode;
        }

        public ValidationException(int errorCode, string message) : base(message)
        {
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Message comes first here, unlike the (errorCode, message) constructor, so callers must
        /// watch the argument order.
        /// </summary>
        public ValidationException(string message, int errorCode, Exception innerException) : base(message, innerException)
        {
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// For ErrorCode 4, the output ends with a new line, then "Details:", then "ErrorCode: 4".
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
