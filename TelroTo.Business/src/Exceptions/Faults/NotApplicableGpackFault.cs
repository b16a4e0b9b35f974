/*
 * Serializable data-contract fault; its one constructor passes the details to CustomFault and also
 * stores them in Message.
 */
using System;
using System.Runtime.Serialization;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions.Faults
{
    [Serializable]
    [DataContract]
    public class NotApplicableGpackFault : CustomFault
    {
        public NotApplicableGpackFault(string faultDetails) : base(faultDetails)
        {
            Message = faultDetails;
        }
    }
}
