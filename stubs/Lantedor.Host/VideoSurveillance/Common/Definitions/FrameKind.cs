// Stand-in for the host platform's video definitions: what a frame carries.
using System;

namespace Lantedor.VideoSurveillance.Common.Definitions
{
    [Flags]
    public enum FrameKind
    {
        None = 0,
        NotSpecial = 1,
        KeyFrame = 2,
        SchemaOnly = 4,
        MetadataOnly = 8,
        SdkExtension = 16,
    }
}
