/*
 * Two Guids and a Uri that describe one file upload.
 */
using System;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class FileUpload
    {
        public Guid Id { get; set; }

        public Guid FileId { get; set; }

        public Uri Url { get; set; }
    }
}
