// Stand-in for the host's camera attachment with a PTZ command.
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.VideoSurveillance
{
    public interface ICameraPtzCommand
    {
        Guid Camera { get; }
    }
}
