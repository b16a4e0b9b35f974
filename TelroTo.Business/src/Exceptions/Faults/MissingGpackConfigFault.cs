/*
 * Serializable data-contract fault whose only constructor hands the details to CustomFault and
 * also copies them into Message.
 */
using System;
using System.Runtime.Serialization;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions.Faults
{
    [Serializable]
    [DataContract]
    public class MissingGpackConfigFault : CustomFault
    {
        public MissingGpackConfigFault(string faultDetails) : base(faultDetails)
        {
            Message = faultDetails;
        }
    }
}
