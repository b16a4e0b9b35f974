/*
 * An upload outcome: two Guids as in FileUpload, the file name, and a FileUploadState.
 */
using System;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class UploadResult
    {
        public Guid Id { get; set; }

        public Guid FileId { get; set; }

        public string FileName { get; set; }

        public FileUploadState State { get; set; }
    }
}
