// Stand-in for the host platform's legacy datastore proxy (Lantedor.Sentinel.DSProxy.TDSProxy).
namespace Lantedor.Sentinel.DSProxy
{
    public class TDSProxy
    {
        private readonly Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy m_proxy;

        /// <summary>The legacy proxy over the datastore proxy it forwards to.</summary>
        public TDSProxy(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy)
        {
            m_proxy = proxy;
        }

        public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager EntityManager => m_proxy.EntityManager;

        public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IAlarmManager AlarmManager => m_proxy.AlarmManager;

        public System.Guid CurrentUserGuid => m_proxy.CurrentUserGuid;

        /// <summary>The legacy entity workflow over the same datastore proxy.</summary>
        public TWFEntity WFEntity => new TWFEntity(m_proxy);

        /// <summary>The macro runner of the proxy.</summary>
        public TWFMacro WFMacro => new TWFMacro(m_proxy);
    }
}
