/*
 * Abstract base for password initialization requests, holding the password they share.
 */
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Initialization
{
    public abstract class InitializePasswordRequest : IRequest
    {
        public string Password { get; set; }
    }
}
