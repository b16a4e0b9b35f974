// Wire model of the online GUS web service (data collection uploads).
using System;

namespace TelroTo.Modules.Core.Proxies.GusWebServiceProxy.Models
{
    /// <summary>
    /// Sent through SendAsync, which serializes it with Newtonsoft, so these property names become
    /// the JSON keys.
    /// </summary>
    public class FileUploadRequest
    {
        public Guid ProductId { get; set; }

        public string ProductVersion { get; set; }

        public string FileName { get; set; }

        public string FileType { get; set; }

        /// <summary>
        /// A long, so sizes beyond 2,147,483,647 bytes fit.
        /// </summary>
        public long FileSize { get; set; }

        public string Digest { get; set; }

        public string SystemId { get; set; }

        public string SystemIdHash { get; set; }
        
        public string MachineNameHash { get; set; }

        public string WindowsSidHash { get; set; }
    }
}
