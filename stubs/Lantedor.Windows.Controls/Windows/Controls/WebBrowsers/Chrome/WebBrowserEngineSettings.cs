// Stand-in for the host toolkit's start-up settings of the embedded Chromium engine.
namespace Lantedor.Windows.Controls.WebBrowsers.Chrome
{
    public class WebBrowserEngineSettings
    {
        private WebBrowserEngineSettings(string dataFolder, bool isIncognito)
        {
            DataFolder = dataFolder;
            IsIncognito = isIncognito;
        }

        /// <summary>The folder of the engine's own files (logs, settings).</summary>
        public string DataFolder { get; }

        /// <summary>Whether cookies and cache stay in memory only.</summary>
        public bool IsIncognito { get; }

        /// <summary>Settings that keep no browsing data on disk, with the engine's files under that folder.</summary>
        public static WebBrowserEngineSettings GetIncognitoModeSettings(string dataFolder) => new WebBrowserEngineSettings(dataFolder, true);
    }
}
