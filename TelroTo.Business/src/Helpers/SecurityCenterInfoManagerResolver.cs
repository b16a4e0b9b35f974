using Unity;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Gives a Security Center information manager from the container on each call, so callers
    /// registered before it (singletons) always get the current registration.
    /// </summary>
    public class SecurityCenterInfoManagerResolver : ISecurityCenterInfoManagerResolver
    {
        private IUnityContainer _container;

        public SecurityCenterInfoManagerResolver(IUnityContainer container)
        {
            _container = container;
        }

        public ISecurityCenterSystemInfoManager Create()
        {
            return _container?.Resolve<ISecurityCenterSystemInfoManager>();
        }

        public void Dispose()
        {
            _container = null;
        }
    }
}
