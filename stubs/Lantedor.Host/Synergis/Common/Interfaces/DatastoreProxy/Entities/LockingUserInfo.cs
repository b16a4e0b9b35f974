// Stand-in for the host platform's user holding a PTZ lock on a camera, possibly in a remote (federated) system
// (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.LockingUserInfo).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class LockingUserInfo
    {
        public Guid UserId { get; set; }
        public string RemoteSystemId { get; set; }
    }
}
