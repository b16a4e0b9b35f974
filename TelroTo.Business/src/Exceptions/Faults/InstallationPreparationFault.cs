using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions.Faults
{
    /// <summary>
    /// Represents an exception sent back when installation preparation fails
    /// </summary>
    [Serializable]
    [DataContract]
    public class InstallationPreparationFault : CustomFault
    {
        /// <summary>
        /// Instantiates an instance of type <see cref="InstallationPreparationFault"/>
        /// </summary>
        /// <param name="faultDetails">Message describing the reason of the exception</param>
        public InstallationPreparationFault(string faultDetails) : base(faultDetails)
        {
            // Message is also assigned after the base call so the serialized data contract carries
            // the details.
            Message = faultDetails;
        }
    }
}
