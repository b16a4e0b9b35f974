/*
 * Enrollment request with no typed result that carries the main GUS address.
 */
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Initialization
{
    public class InitializeEnrollmentRequest : IRequest
    {
        public string MainGusAddress { get; set; }
    }
}
