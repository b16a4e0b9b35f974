// Stand-in for the host platform's Chromium-based web browser control (Lantedor.Windows.Controls.WebBrowsers.Chrome.ChromeWebBrowser).
using System.Windows.Controls;

namespace Lantedor.Windows.Controls.WebBrowsers.Chrome
{
    public class ChromeWebBrowser : Control, System.IDisposable
    {
        private readonly System.Threading.Tasks.TaskCompletionSource<bool> m_initialized = new System.Threading.Tasks.TaskCompletionSource<bool>();

        /// <summary>The stand-in hosts no browser engine: it is ready as soon as it is loaded.</summary>
        public ChromeWebBrowser()
        {
            Loaded += (sender, e) => m_initialized.TrySetResult(true);
        }

        /// <summary>When true, the page's context menu (view source, inspect, print, save) is not offered.</summary>
        public bool DisableContextMenu { get; set; }

        /// <summary>The cookies the browser keeps.</summary>
        public System.Collections.Generic.IList<System.Net.Cookie> Cookies { get; } = new System.Collections.Generic.List<System.Net.Cookie>();

        /// <summary>The address shown; about:blank for the empty page.</summary>
        public string Address { get; private set; }

        public event System.EventHandler<RequestEventArgs> RequestStarted;

        public event System.EventHandler<RequestFinishedEventArgs> RequestFinished;

        public event System.EventHandler<RequestErrorEventArgs> RequestError;

        public event System.EventHandler<UntrustedCertificateEventArgs> UntrustedCertificate;

        public event System.EventHandler<ConsoleMessageEventArgs> ConsoleMessageReceived;

        /// <summary>Completes once the browser can be used (when the control is loaded).</summary>
        public System.Threading.Tasks.Task WaitForInitializationAsync() => m_initialized.Task;

        public void DisplayEmptyPage()
        {
            Address = "about:blank";
        }

        public void Dispose()
        {
            m_initialized.TrySetCanceled();
            Cookies.Clear();
        }

        /// <summary>Runs a script in the page. The stand-in hosts no engine and so no page: the script is not run.</summary>
        public System.Threading.Tasks.Task ExecuteScriptAsync(string script) => System.Threading.Tasks.Task.FromResult(script);
    }
}
