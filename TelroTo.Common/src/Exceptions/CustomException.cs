/*
 * Exception that carries a CustomFault next to its message; the fault is set once and read-only
 * afterwards.
 */
using System;

namespace TelroTo.Common.Exceptions
{
    using Faults;

    public class CustomException : Exception
    {
        public CustomFault Fault
        {
            get;
            private set;
        }

        public CustomException(string message, CustomFault fault) : base(message)
        {
            Fault = fault;
        }
    }
}
