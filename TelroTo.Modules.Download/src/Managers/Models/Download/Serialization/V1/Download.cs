/*
 * Version 1 XML shape of a downloadable package record; it matches the V2 shape field for field.
 */
using System;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers.Models.Download.Serialization.V1
{
    public class Download
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public GpackType Type { get; set; }
        public long FileSize { get; set; }
        public string DownloadUrl { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
