using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions.Faults
{
    /// <summary>
    /// Represents an exception sent back when analysis fails
    /// </summary>
    [Serializable]
    [DataContract]
    public class AnalysisFault : CustomFault
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="AnalysisFault"/>
        /// </summary>
        /// <param name="faultDetails">Message describing the reason of the exception</param>
        public AnalysisFault(string faultDetails) : base(faultDetails)
        {
            // Message is also assigned after the base call so the serialized data contract carries
            // the details.
            Message = faultDetails;
        }
    }
}
