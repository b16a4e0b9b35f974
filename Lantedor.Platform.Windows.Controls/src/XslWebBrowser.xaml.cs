using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A WebBrowser that renders an XSL page.
    /// </summary>
    public partial class XslWebBrowser : UserControl
    {
        #region Dependency Properties

        // -- SourceProperty
        //
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(XslPage), typeof(XslWebBrowser), new UIPropertyMetadata(null, OnWebContentChanged));

        // -- DefaultColorProperty
        //
        public static readonly DependencyProperty DefaultColorProperty =
            DependencyProperty.Register(nameof(DefaultColor), typeof(System.Windows.Media.Color), typeof(XslWebBrowser), new UIPropertyMetadata(System.Windows.Media.Colors.White));

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public XslWebBrowser()
        {
            InitializeComponent();
        }

        #endregion

        #region EventHandlers
        /// <summary>
        /// Event that triggers when the source of WebBrowser changes.
        /// </summary>
        public static void OnWebContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared. Only XslWebBrowser instances are rendered, and
            // other objects are ignored.
            if (d is XslWebBrowser webBrowser)
            {
                // Any value that is not an XslPage becomes null here, and the blank page is shown.
                var webPage = e.NewValue as XslPage;

                webBrowser.RenderXslPage(webPage);
            }
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the Xsl page that we want to display in the WebBrowser.
        /// </summary>
        public XslPage Source
        {
            get
            {
                return (XslPage)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the background color to use when there is nothing to show.
        /// </summary>
        public System.Windows.Media.Color DefaultColor
        {
            get
            {
                return (System.Windows.Media.Color)GetValue(DefaultColorProperty);
            }
            set
            {
                SetValue(DefaultColorProperty, value);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when the webBrowser source is changed to unload and reload the content of the WebBrowser
        /// </summary>
        private void RenderXslPage(XslPage xslPage)
        {
            // Color.ToString() gives "#AARRGGBB", so dropping the first three characters removes
            // "#" and the alpha byte. White becomes "#FFFFFFFF", which turns into "FFFFFF" and
            // fills the bgcolor attribute. Transparency is lost.
            var html = string.Format(DefaultHtml, DefaultColor.ToString().Remove(0, 3));

            if (xslPage != null)
            {
                // A null or empty result keeps the blank page, so the browser never shows a stale
                // earlier page.
                var renderedHtml = xslPage.ConvertToHtml();

                if (!string.IsNullOrEmpty(renderedHtml))
                {
                    html = renderedHtml;
                }
            }

            // Every change of Source, null included, replaces the whole document. Nothing from the
            // previous page is kept.
            m_webBrowser.NavigateToString(html);
        }



        #endregion

        /// <summary>
        /// The {0} slot takes six hex digits of RGB without "#", because the template supplies it.
        /// </summary>
        private const string DefaultHtml = "<html><head/><body bgcolor=\"#{0}\"/></html>";
    }
}
