// Stand-in for the SDK's LoginManager: the logon state of an Engine.
namespace Lantedor.Sdk
{
    public class LoginManager
    {
        private readonly Engine m_engine;

        internal LoginManager(Engine engine) => m_engine = engine;

        public bool IsConnected => m_engine.Directory != null;

        public string ServerName { get; internal set; }
    }
}
