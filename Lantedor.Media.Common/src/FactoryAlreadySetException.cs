/*
 * Carries the message when a factory for a type is set twice.
 */
using System;

namespace Lantedor.Media.Common
{
    public class FactoryAlreadySetException : Exception
    {
        public FactoryAlreadySetException(string text)
            : base(text)
        {
        }
    }
}
