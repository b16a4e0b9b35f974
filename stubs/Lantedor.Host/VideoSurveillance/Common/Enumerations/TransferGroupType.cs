// Stand-in for the host platform's Lantedor.VideoSurveillance.Common.Enumerations.TransferGroupType (not in this tree).
using System;

namespace Lantedor.VideoSurveillance.Common.Enumerations
{
    public enum TransferGroupType
    {
    }
}
