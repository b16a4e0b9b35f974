// Stand-in for the host platform's ids of correlation data types. The Guids are this stand-in's own, not the platform's.
using System;

namespace Lantedor.Platform.Common.Enumerations.Correlation
{
    public static class CorrelationDataTypes
    {
        public static class Events
        {
            public static readonly Guid CameraEventId = new Guid("3c5f0e2a-8d41-4b7e-a9c6-1e2f7b0d4c01");
        }
    }
}
