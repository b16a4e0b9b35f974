using System;
using System.IO;

namespace APIBridge.Metro.Tests
{
    /// <summary>
    /// Points the user's folders (Documents, application data) at a fresh temporary home, so the
    /// program's files land there and not in the real ones.
    /// </summary>
    public sealed class TestFolders : IDisposable
    {
        private readonly string m_oldHome = Environment.GetEnvironmentVariable("HOME");
        private readonly string m_oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public TestFolders()
        {
            Home = Path.Combine(Path.GetTempPath(), "apibridge-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
        }

        public string Home { get; }

        public string Documents => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", m_oldHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_oldConfig);
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }
}
