// Stand-in for the host platform's legacy macro workflow of the datastore proxy (Lantedor.Sentinel.DSProxy.TWFMacro).
namespace Lantedor.Sentinel.DSProxy
{
    public class TWFMacro
    {
        private readonly Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy m_proxy;

        public TWFMacro(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy)
        {
            m_proxy = proxy;
        }

        /// <summary>Starts the macro with that execution context through the proxy's macro manager.</summary>
        public void BeginExecuteMacro(System.Guid macro, Lantedor.Sentinel.Common.XmlBusinessObjects.Macro.MacroExecutionContextXml context)
        {
            m_proxy.MacroManager.BeginExecuteMacro(macro, context);
        }
    }
}
