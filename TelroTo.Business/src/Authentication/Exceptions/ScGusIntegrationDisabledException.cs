/*
 * Exception with no members of its own; one constructor passes nothing to Exception, the other
 * passes the message through.
 */
using System;

namespace TelroTo.Business.Authentication.Exceptions
{
    public class ScGusIntegrationDisabledException : Exception
    {
        public ScGusIntegrationDisabledException()
        {

        }

        public ScGusIntegrationDisabledException(string message)
            : base(message)
        {

        }
    }
}
