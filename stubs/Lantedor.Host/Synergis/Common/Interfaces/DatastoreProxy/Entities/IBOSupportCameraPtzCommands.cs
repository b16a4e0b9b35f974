// Stand-in for the host's entity that has cameras attached with PTZ commands (access points).
using System.Collections.Generic;
using Lantedor.Synergis.Common.XmlBusinessObjects.VideoSurveillance;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSupportCameraPtzCommands
    {
        IList<ICameraPtzCommand> AttachedCameras { get; set; }
    }
}
