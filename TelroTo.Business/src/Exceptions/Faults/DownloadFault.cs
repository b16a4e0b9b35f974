/*
 * Serializable data-contract fault; each constructor passes its text to CustomFault and also
 * assigns it to Message, the parameterless one using a fixed default text.
 */
using System;
using System.Runtime.Serialization;
using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Business.Exceptions.Faults
{
    [Serializable]
    [DataContract]
    public class DownloadFault : CustomFault
    {
        public DownloadFault(string faultDetails) : base(faultDetails)
        {
            Message = faultDetails;
        }

        public DownloadFault() : base("An error occurred while downloading")
        {
            Message = "An error occurred while downloading";
        }
    }
}
