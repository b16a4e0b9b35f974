/*
 * Serializable data-contract fault with a single constructor: the given details go to the
 * CustomFault base and are also assigned to Message.
 */
using System;
using System.Runtime.Serialization;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions.Faults
{
    [Serializable]
    [DataContract]
    public class GpackExtractionFault : CustomFault
    {
        public GpackExtractionFault(string faultDetails) : base(faultDetails)
        {
            Message = faultDetails;
        }
    }
}
