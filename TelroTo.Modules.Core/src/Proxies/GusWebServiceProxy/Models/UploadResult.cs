// Wire model of the online GUS web service (data collection uploads).
using System;

namespace TelroTo.Modules.Core.Proxies.GusWebServiceProxy.Models
{
    public class UploadResult
    {
        public Guid Id { get; set; }

        public Guid FileId { get; set; }

        public string FileName { get; set; }

        public FileUploadState State { get; set; }
    }
}
