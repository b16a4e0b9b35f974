using System;
using TelroTo.Business.Model;

namespace TelroTo.Business.Managers
{
    /// <summary>The servers of the Security Center system (ServerList.xml in the cache folder).</summary>
    public interface IServerManager : IEntityManager<Guid, Server>
    {
    }
}
