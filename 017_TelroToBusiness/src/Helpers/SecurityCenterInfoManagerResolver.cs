using Unity;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Hands out the Security Center system information manager from the container, building it
    /// once and disposing it with the resolver.
    /// </summary>
    public class SecurityCenterInfoManagerResolver : ISecurityCenterInfoManagerResolver
    {
        private readonly IUnityContainer _container;
        private ISecurityCenterSystemInfoManager _manager;
        private readonly object _lock = new object();

        public SecurityCenterInfoManagerResolver(IUnityContainer container)
        {
            _container = container;
        }

        public ISecurityCenterSystemInfoManager Create()
        {
            lock (_lock)
            {
                return _manager ?? (_manager = _container.Resolve<ISecurityCenterSystemInfoManager>());
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _manager?.Dispose();
                _manager = null;
            }
        }
    }
}
