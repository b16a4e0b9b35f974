// Stand-in for the host's camera attachment with a PTZ command (none by default).
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.VideoSurveillance
{
    public class CameraPTZCommand : ICameraPtzCommand
    {
        public CameraPTZCommand(Guid camera)
        {
            Camera = camera;
        }

        public Guid Camera { get; }
    }
}
