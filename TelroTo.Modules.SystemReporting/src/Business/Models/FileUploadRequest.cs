/*
 * Describes a file to upload: product, name, type, size and Digest. It also carries the system id
 * in plain and hashed form, while the machine name and Windows SID appear only as hashes.
 */
using System;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class FileUploadRequest
    {
        public Guid ProductId { get; set; }

        public string ProductVersion { get; set; }

        public string FileName { get; set; }

        public string FileType { get; set; }

        public long FileSize { get; set; }

        public string Digest { get; set; }

        public string SystemId { get; set; }

        public string SystemIdHash { get; set; }
        
        public string MachineNameHash { get; set; }

        public string WindowsSidHash { get; set; }
    }
}
