using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// Represents an exception sent back when a request cannot be executed
    /// </summary>
    [Serializable]
    [DataContract]
    public class CannotExecuteRequestFault : CustomFault
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="CannotExecuteRequestFault"/>
        /// </summary>
        /// <param name="faultDetails">Message describing the reason of the exception</param>
        public CannotExecuteRequestFault(string faultDetails) : base(faultDetails)
        {
            // Message is also assigned after the base call so the serialized data contract carries
            // the details.
            Message = faultDetails;
        }
    }
}
