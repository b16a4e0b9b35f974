// Stand-in for the host platform's legacy entity workflow of the datastore proxy (Lantedor.Sentinel.DSProxy.TWFEntity).
using Lantedor.Sentinel.DSProxy.BO;

namespace Lantedor.Sentinel.DSProxy
{
    public class TWFEntity
    {
        private readonly Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy m_proxy;

        public TWFEntity(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy)
        {
            m_proxy = proxy;
        }

        /// <summary>The user logged on through the proxy, or null when the proxy does not hold it as a legacy user.</summary>
        public TBOUser LoggedUser => m_proxy.EntityManager.GetEntity<TBOUser>(m_proxy.CurrentUserGuid);
    }
}
