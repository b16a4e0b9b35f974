using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Interop.PInvoke;
using Lantedor.Utils;
using Microsoft.CSharp.RuntimeBinder;
using Lantedor.Diagnostics;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    ///  WebBrowser with extended functionality.
    /// </summary>
    public partial class WebBrowserEx : UserControl, IDisposable
    {
        #region Public Members

        #region Properties

        /// <summary>
        /// Indicates, if true, that the browser can goToPage back
        /// </summary>
        public bool CanGoBack => m_browser.CanGoBack;

        /// <summary>
        /// Indicates, if true, that the browser can goToPage forward
        /// </summary>
        public bool CanGoForward => m_browser.CanGoForward;

        /// <summary>
        /// Gets or sets the source URI.
        /// </summary>
        public Uri Source
        {
            get { return m_browser.Source; }
            set { m_browser.Source = value; }
        }

        /// <summary>
        /// Configures UseKeyboardInputSite from configuration.
        /// </summary>
        public static bool UseKeyboardInputSite { get; private set; }

        #endregion

        /// <summary>
        /// Static constructor
        /// </summary>
        static WebBrowserEx()
        {
            // The configuration is read once for the whole process. If it is not a UI
            // configuration or has no Presentation section, UseKeyboardInputSite stays false.
            var userConfig = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (userConfig?.Presentation != null)
            {
                UseKeyboardInputSite = userConfig.Presentation.UseKeyboardInputSite;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public WebBrowserEx()
        {
            this.InitializeComponent();
            // The browser must be created after InitializeComponent because it is placed into
            // m_browserPresenter.
            this.RecreateBrowser();
        }

        /// <summary>
        /// Display an empty page in the browser
        /// </summary>
        public void DisplayEmptyPage()
        {
            try
            {
                // NavigateToString renders this text as page content; if it throws, the fallback
                // clears Source, and any error from that is ignored too.
                m_browser.NavigateToString("about:blank");
            }
            catch
            {
                try
                {
                    m_browser.Source = null;
                }
                catch { }
            }
        }

        /// <summary>
        /// Grabs a snapshot of the content.
        /// </summary>
        /// <returns></returns>
        public ImageSource GetSnapshot()
        {
            ImageSource bitmapImage = null;
            if (m_browser != null)
            {
                int width = (int)m_browser.ActualWidth;
                int height = (int)m_browser.ActualHeight;
                // A control that has not been laid out has zero size, and Bitmap would throw, so
                // null is returned instead.
                if (width > 0 && height > 0)
                {
                    using (var bitmap = new System.Drawing.Bitmap(width, height))
                    {
                        using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                        {
                            IntPtr hdc = IntPtr.Zero;
                            var rect = new RECT(0, 0, width, height);
                            try
                            {
                                // The HDC must be released before the bitmap is converted, which
                                // is why ReleaseHdc sits in the finally block ahead of the
                                // conversion.
                                hdc = graphics.GetHdc();
                                // Before a document has loaded, or if the document does not
                                // implement IViewObject, the bitmap stays blank and is still
                                // returned.
                                if (m_browser.Document is IViewObject wbIview)
                                {
                                    wbIview.Draw(
                                        (uint)System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT,
                                        -1, IntPtr.Zero,
                                        IntPtr.Zero,
                                        IntPtr.Zero,
                                        hdc,
                                        ref rect,
                                        IntPtr.Zero,
                                        IntPtr.Zero,
                                        0
                                    );
                                }
                            }
                            finally
                            {
                                if (IntPtr.Zero != hdc)
                                {
                                    graphics.ReleaseHdc(hdc);
                                }
                            }
                            bitmapImage = Utilities.ConvertBitmapToBitmapImage(bitmap);
                        }
                    }
                }
            }
            return bitmapImage;
        }

        /// <summary>
        /// Navigate to the previous page, if any
        /// </summary>
        public void GoBack()
        {
            m_browser.GoBack();
        }

        /// <summary>
        /// Navigate to the next page, if any
        /// </summary>
        public void GoForward()
        {
            m_browser.GoForward();
        }

        /// <summary>
        /// Navigate to a URI.
        /// </summary>
        /// <param name="source">The target URI</param>
        public void Navigate(string source)
        {
            try
            {
                m_browser.Navigate(source);
            }
            catch
            {
                try
                {
                    m_browser.Source = null;
                }
                catch { }
            }
        }

        /// <summary>
        /// Navigate to a URI, sending its user information as basic authorization.
        /// </summary>
        /// <param name="source">The target URI</param>
        public void Navigate(Uri source)
        {
            try
            {
                string userInfo = source.UserInfo;
                byte[] userInfoBytes = Encoding.ASCII.GetBytes(userInfo);
                string headers = string.IsNullOrEmpty(userInfo) ? null : "Authorization: Basic " + Convert.ToBase64String(userInfoBytes) + "\r\n";
                string address = source.ToString();
                if (!string.IsNullOrEmpty(userInfo))
                {
                    address = source.ToString().Replace(userInfo, string.Empty);
                    address = address.Replace("@", string.Empty);
                }
                // An empty target frame name and null post data are passed, so this is a plain GET
                // to the address with the extra header.
                m_browser.Navigate(address, "", null, headers);
            }
            catch
            {
                try
                {
                    m_browser.Source = null;
                }
                catch { }
            }
        }

        /// <summary>
        /// Refresh the current page.
        /// </summary>
        public void Refresh()
        {
            m_browser.Refresh();
        }

        /// <summary>
        /// Refresh the current page.
        /// </summary>
        public void Refresh(bool noCache)
        {
            m_browser.Refresh(noCache);
        }
        #endregion

        #region Private Members

        #region Fields

        /// <summary>
        /// Contains the web browser child control.
        /// </summary>
        private WebBrowser m_browser;
        #endregion

        #region Methods

        /// <summary>
        /// Recreates the control's IWebBrowser. This is a workaround for a bug in the Web Browser Control.
        /// </summary>
        public void RecreateBrowser()
        {
            // The old browser is always disposed first, so after this call m_browser is null and a
            // fresh instance is always created; calling this method twice never leaves two
            // browsers alive.
            DisposeWebBrowser();

            if (m_browser == null)
            {
                m_browser = new WebBrowser();
                m_browserPresenter.Content = m_browser;
                m_browser.Loaded += OnBrowserLoaded;
                m_browser.MessageHook += BrowserOnMessageHook;
                MemoryProfiler.AddInstance(m_browser);
            }
        }

        /// <summary>
        /// Disposes the current web browser.
        /// </summary>
        private void DisposeWebBrowser()
        {
            m_browserPresenter.Content = null;
            if (m_browser != null)
            {
                try
                {
                    // Clearing Source before disposal stops the current page first; any failure
                    // here is swallowed so the handler removal and Dispose below still run.
                    m_browser.Source = null;

                    // Unregistering the keyboard input site and clearing its private
                    // "_sinkElement" field through reflection drops the site's reference to the
                    // browser so it can be collected. If that field is renamed, GetField returns
                    // null and the step is skipped silently.
                    IKeyboardInputSite site = ((IKeyboardInputSink)m_browser).KeyboardInputSite;
                    if (site != null)
                    {
                        site.Unregister();
                        Type siteType = site.GetType();
                        FieldInfo sinkElementField = siteType.GetField("_sinkElement", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (sinkElementField != null)
                        {
                            sinkElementField.SetValue(site, null);
                        }
                    }
                }
                catch
                {
                }

                // Only MessageHook is unhooked here, because OnBrowserLoaded removes its own
                // Loaded handler the first time it runs.
                m_browser.MessageHook -= BrowserOnMessageHook;
                m_browser.Dispose();
                // RemoveInstance must stay paired with AddInstance in RecreateBrowser, and it runs
                // before the field is cleared so the same instance is passed.
                MemoryProfiler.RemoveInstance(m_browser);
                m_browser = null;
            }
        }

        /// <summary>
        /// Executes  when load happen on control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        private void OnBrowserLoaded(object sender, RoutedEventArgs e)
        {
            m_browser.Loaded -= OnBrowserLoaded;
            // When keyboard input site use is turned off in configuration, the browser is detached
            // from WPF keyboard routing once it has loaded.
            if (!UseKeyboardInputSite)
            {
                IKeyboardInputSite site = ((IKeyboardInputSink)m_browser).KeyboardInputSite;
                if (site != null)
                {
                    site.Unregister();
                }
            }

            //This part sets Silent Mode on the web browser so that script error popups are suppressed. The popup state
            //is linked to the control and not to the AppDomain.
            try
            {
                // ActiveXInstance is a non-public member, so it is read through reflection, and
                // Silent is set through dynamic binding to the COM object. Any failure, including
                // a RuntimeBinderException, leaves the browser in its default mode.
                object axIWebBrowser2 = m_browser.GetType().InvokeMember("ActiveXInstance",
                     BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty, null, m_browser, new object[] { });
                dynamic d = axIWebBrowser2;
                d.Silent = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Intercepts the close message of the browser window and navigates to the current source instead.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr BrowserOnMessageHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The hook swallows WM_CLOSE so the hosted browser window is never closed by the page;
            // it reloads the current Source instead, which also resends any user information as
            // basic authorization.
            if (msg == 0x0010)//WM_CLOSE
            {
                handled = true;
                this.Navigate(Source);
            }
            return IntPtr.Zero;
        }
        #endregion

        /// <summary>
        /// IViewObject is declared locally so the browser document can render itself into a GDI
        /// device context; the GUID must stay exactly as given or the cast in GetSnapshot fails and
        /// no snapshot is drawn.
        /// </summary>
        [ComImport, Guid("0000010D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IViewObject
        {
            void Draw(
                [MarshalAs(UnmanagedType.U4)] uint dwAspect,
                int lindex,
                IntPtr pvAspect,
                [In] IntPtr ptd,
                IntPtr hdcTargetDev,
                IntPtr hdcDraw,
                [MarshalAs(UnmanagedType.Struct)] ref RECT lprcBounds,
                [In] IntPtr lprcWBounds,
                IntPtr pfnContinue,
                [MarshalAs(UnmanagedType.U4)] uint dwContinue);
        }

        #endregion

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            DisposeWebBrowser();
        }
    }
}
