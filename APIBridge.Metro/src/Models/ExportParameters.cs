/*
 * Options for one export: path, format, whether to include cameras and decoders, an archiver IP
 * filter and two mode flags; strings default to empty.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class ExportParameters
    {
        public string ArchiverIpFilter { get; set; } = "";
        public bool BypassAndArchiveCache { get; set; }
        public string Format { get; set; } = "";
        public bool IncludeCameras { get; set; }
        public bool IncludeDecoders { get; set; }
        public string OutputPath { get; set; } = "";
        public bool UseBulkMode { get; set; }
    }
}
