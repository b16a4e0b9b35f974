/*
 * Exception that carries a typed recruitment error.
 */
using System;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Common.Models;

namespace TelroTo.Business.Model.Exceptions
{
    public class RecruitmentException : Exception
    {
        public RecruitmentException(Error<RecruitmentErrorCodes> error, Exception innerException = null)
            : base(error?.Message, innerException)
        {
            // A null error is replaced with Failure and an empty message, so Error is never null.
            // The base message was already taken from the null error, so Message falls back to the
            // Exception default.
            if (error == null) error = new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.Failure, string.Empty);
            Error = error;
        }

        public Error<RecruitmentErrorCodes> Error { get; }
    }
}
