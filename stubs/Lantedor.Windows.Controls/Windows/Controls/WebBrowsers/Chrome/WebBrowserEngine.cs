// Stand-in for the host toolkit's embedded Chromium engine. The engine is not in this tree: it never starts.
using System;
using System.Threading.Tasks;

namespace Lantedor.Windows.Controls.WebBrowsers.Chrome
{
    public static class WebBrowserEngine
    {
        /// <summary>Whether the engine has started: never here.</summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>Starts the engine with those settings: fails here, as there is no engine.</summary>
        public static Task InitializeAsync(WebBrowserEngineSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            return Task.FromException(new NotSupportedException("No Chromium engine in this tree."));
        }
    }
}
