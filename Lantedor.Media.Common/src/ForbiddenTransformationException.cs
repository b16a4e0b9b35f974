/*
 * Exception that carries only a message about a transformation that is forbidden.
 */
using System;

namespace Lantedor.Media.Common
{
    public class ForbiddenTransformationException : Exception
    {
        public ForbiddenTransformationException(string message)
            : base(message)
        {
        }
    }
}
