/*
 * Derives from DownloadFault; each constructor passes its text up that chain and assigns Message
 * again with the same text, the parameterless one using a fixed default.
 */
using System;
using System.Runtime.Serialization;

namespace TelroTo.Business.Exceptions.Faults
{
    [Serializable]
    [DataContract]
    public class ResumeDownloadFault : DownloadFault
    {
        public ResumeDownloadFault(string faultDetails) : base(faultDetails)
        {
            Message = faultDetails;
        }

        public ResumeDownloadFault() : base("An error occurred while resuming download")
        {
            Message = "An error occurred while resuming download";
        }
    }
}
