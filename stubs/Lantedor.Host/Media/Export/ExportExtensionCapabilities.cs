// Stand-in for the host media stack's Lantedor.Media.Export.ExportExtensionCapabilities: the same flags as the SDK's public enum of this name in Lantedor.Sdk.Media.Extension.
using System;

namespace Lantedor.Media.Export
{
    [Flags]
    public enum ExportExtensionCapabilities
    {
        None = 0,
        BitRate = 1,
        Progress = 2,
        FrameRate = 4,
        Watermarking = 8,
        ExportingNewFileEvent = 16,
        All = int.MaxValue,
        RaiseStartFileExportingEvent = ExportingNewFileEvent
    }
}
