/*
 * Fault raised for download errors. Each constructor passes its text to the CustomFault base and
 * also stores it in Message. Without an argument, a generic downloading message is used.
 */
using System;
using System.Runtime.Serialization;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Resources;


namespace TelroTo.Business.Model.Exceptions.Faults
{
    [Serializable]
    [DataContract]
    public class DownloadFault : CustomFault
    {
        public DownloadFault(string faultDetails)
            : base(faultDetails)
        {
            Message = faultDetails;
        }

        public DownloadFault()
            : base("An error occurred while downloading")
        {
            Message = "An error occurred while downloading";
        }
    }
}
