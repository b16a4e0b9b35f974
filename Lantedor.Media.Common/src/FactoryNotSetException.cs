/*
 * Carries the message when Build finds no factory for a type.
 */
using System;

namespace Lantedor.Media.Common
{
    public class FactoryNotSetException : Exception
    {
        public FactoryNotSetException(string text)
            : base(text)
        {
        }
    }
}
