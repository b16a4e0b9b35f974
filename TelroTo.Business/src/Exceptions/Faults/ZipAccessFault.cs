/*
 * Serializable data-contract fault; its single constructor sends the details to CustomFault and
 * also sets Message.
 */
using System;
using System.Runtime.Serialization;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions.Faults
{
    [Serializable]
    [DataContract]
    public class ZipAccessFault : CustomFault
    {
        public ZipAccessFault(string faultDetails) : base(faultDetails)
        {
            Message = faultDetails;
        }
    }
}
