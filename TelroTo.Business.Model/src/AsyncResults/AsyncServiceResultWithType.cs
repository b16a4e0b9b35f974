/*
 * Holds a fault, a success flag and an optional result, and the constructor chosen decides the
 * flag.
 */
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Model.AsyncResults
{
    public class AsyncServiceResultWithType<T> where T : class
    {
        public CustomFault Fault { get; set; }

        public bool IsSuccessful { get; set; }

        public T Result { get; set; }

        public AsyncServiceResultWithType(CustomFault fault)
        {
            Fault = fault;
            IsSuccessful = false;
            Result = null;
        }

        public AsyncServiceResultWithType(T result)
        {
            Fault = null;
            IsSuccessful = true;
            Result = result;
        }

        /// <summary>
        /// A failure that still carries a result, such as partial output; IsSuccessful is false
        /// here even when fault is null.
        /// </summary>
        public AsyncServiceResultWithType(T result, CustomFault fault)
        {
            Fault = fault;
            IsSuccessful = false;
            Result = result;
        }
    }
}
