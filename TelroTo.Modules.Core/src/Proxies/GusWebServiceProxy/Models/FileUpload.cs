// Wire model of the online GUS web service (data collection uploads).
using System;

namespace TelroTo.Modules.Core.Proxies.GusWebServiceProxy.Models
{
    public class FileUpload
    {
        public Guid Id { get; set; }

        public Guid FileId { get; set; }

        public Uri Url { get; set; }
    }
}
