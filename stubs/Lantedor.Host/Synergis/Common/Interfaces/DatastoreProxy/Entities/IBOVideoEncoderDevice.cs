// Stand-in for the host platform's video encoder device of a video unit.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOVideoEncoderDevice : IBODevice
    {
        /// <summary>The camera the encoder feeds.</summary>
        Guid CameraId { get; }
    }
}
