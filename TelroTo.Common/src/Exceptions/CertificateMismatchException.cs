/*
 * Validation exception with the fixed error code 4 that also carries the SHA-256 thumbprint that
 * was expected. ToString appends that thumbprint after the base error details.
 */
using System.Text;

namespace TelroTo.Common.Exceptions
{
    public class CertificateMismatchException : ValidationException
    {
        public string ExpectedThumbprintSha256
        {
            get;
            set;
        }

        public CertificateMismatchException() : base(4)
        {
        }

        public CertificateMismatchException(string message) : base(4, message)
        {
        }

        /// <summary>
        /// The base constructor takes the message before the code, unlike the two-argument form
        /// used above.
        /// </summary>
        public CertificateMismatchException(string message, System.Exception innerException) : base( message, 4, innerException)
        {
        }

        /// <summary>
        /// The base text already ends with "Details:" and "ErrorCode: 4" lines, so the thumbprint
        /// line follows them. An unset thumbprint prints as an empty value.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder(base.ToString());

            result.AppendLine("ExpectedThumbprintSha256: " + ExpectedThumbprintSha256);

            return result.ToString();
        }
    }
}
