/*
 * Holds process-wide web browser settings read from the UI application configuration, plus string
 * helpers for browser setup. The static constructor reads the presentation section once and sets
 * the browser type, the full-tile flag and the keyboard input setting. It then pushes the browser
 * type to WebBrowser.DefaultType. Initialize has an empty body, so calling it only forces that
 * constructor to run early.
 */
using System;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Windows.Controls.WebBrowsers;
using Lantedor.Windows.Controls.WebBrowsers.InternetExplorer;

namespace Lantedor.Platform.Windows.Data.Helpers
{
    /// <summary>
    /// Helper static class for web browser
    /// </summary>
    public static class WebBrowserHelper
    {

        /// <summary>
        /// Stays Cef unless the configuration has a presentation section; in that case it takes
        /// whatever ConvertToWebBrowserType returns, which can be None.
        /// </summary>
        private static readonly WebBrowserType s_webBrowserType = WebBrowserType.Cef;

        /// <summary>
        /// Gets the browser type.
        /// </summary>
        public static WebBrowserType BrowserType => s_webBrowserType;

        /// <summary>
        /// This property indicate the state of the web browser config: use full tile, 1x1 tile size.
        /// </summary>
        public static bool BrowserFullTile { get; private set; }
        /// <summary>
        /// Runs once, before the first use of any static member; without a
        /// UiApplicationConfigurationBase or its presentation section, every value keeps its
        /// default.
        /// </summary>
        static WebBrowserHelper()
        {
            UiApplicationConfigurationBase configurationBase = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            var presentationSection = configurationBase?.Presentation;
            if (presentationSection != null)
            {
                IEWebBrowser.UseKeyboardInputSite = presentationSection.UseKeyboardInputSite;
                BrowserFullTile = presentationSection.WebBrowserFullTile;
                s_webBrowserType = ConvertToWebBrowserType(presentationSection.WebBrowserType);
                WebBrowser.DefaultType = s_webBrowserType;
            }
        }

        /// <summary>
        /// Public method to initialize WebBrowser module.
        /// </summary>
        public static void Initialize() { }

        /// <summary>
        /// Convert string to web browser type.
        /// </summary>
        public static WebBrowserType ConvertToWebBrowserType(string value)
        {
            WebBrowserType result = WebBrowserType.None;
            // Matching ignores surrounding spaces and case, so " Chrome " gives Cef; null or
            // unrecognized text gives None.
            switch (value?.Trim().ToLowerInvariant())
            {
                case "ie":
                case "internetexplorer":
                    result = WebBrowserType.InternetExplorer;
                    break;
                case "chrome":
                case "google":
                case "chromium":
                    result = WebBrowserType.Cef;
                    break;
                case "edge":
                case "microsoft":
                    result = WebBrowserType.WindowsEdge;
                    break;
            }
            return result;
        }
        public static bool TryConvertHttpScheme(string uri, bool forceSecure, out string result)
        {
            result = null;

            if(string.IsNullOrEmpty(uri))
            {
                return false;
            }

            const string HttpsScheme = "https://";
            const string HttpScheme = "http://";
            const string WwwScheme = "www";

            if(uri.StartsWith(HttpsScheme, StringComparison.InvariantCultureIgnoreCase))
            {
                result = uri;
            }
            else if(uri.StartsWith(HttpScheme, StringComparison.InvariantCultureIgnoreCase))
            {
                if(forceSecure)
                {
                    result = HttpsScheme + uri.Substring(HttpScheme.Length);
                }
                else
                {
                    result = uri;
                }
            }
            else if (uri.StartsWith(WwwScheme, StringComparison.InvariantCultureIgnoreCase))
            {
                result = HttpsScheme + uri;
            }

            return result != null;
        }
    }
}
