namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    using System;
    using System.Windows.Media.Imaging;

    using Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards;

    /// <summary>
    /// This class represents an image tool.
    /// It returns a modifies image proposal.
    /// </summary>
    [ToolId("{29E19ED9-C0AB-4879-9204-2D160CAD2D4D}")]
    public class ImageTool : ITool
    {
        /// <summary>
        /// The dashboard is created once with the tool and reused for every activation.
        /// </summary>
        private readonly ImageDashboard m_dashboard;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageTool"/> class.
        /// </summary>
        public ImageTool()
        {
            m_dashboard = new ImageDashboard(this);
        }

        /// <summary>
        /// Gets the tool dashboard.
        /// </summary>
        public ToolDashboard Dashboard => m_dashboard;

        /// <summary>
        /// Event that returns in the args a proposal of a content modified.
        /// </summary>
        public event EventHandler<ContentModifiedEventArgs> ContentModified;

        /// <summary>
        /// Event that returns in the args a proposal of a content modified.
        /// </summary>
        private void OnContentModified(BitmapSource newContent)
        {
            // Raising is skipped when nobody has subscribed, so a proposal with no listener is
            // dropped.
            if (ContentModified != null)
            {
                ContentModified(this, new ContentModifiedEventArgs(newContent));
            }
        }

        /// <summary>
        /// Activate this tool
        /// </summary>
        /// <param name="editorDlg">Contains the editor that launches the tools and the original source</param>
        public void Activate(ImageEditorDlg editorDlg)
        {
            // The editor dialog is not kept. Only the dashboard is activated, and
            // GenerateModification never raises ContentModified.
            m_dashboard.Activate(this);
        }

        /// <summary>
        /// Deactivate this tool
        /// </summary>
        public void Deactivate()
        {
            m_dashboard.Deactivate();
        }

        /// <summary>
        /// Ask the tool to generate a content modification, using the original source received at activation.
        /// </summary>
        public void GenerateModification()
        {
            //nothing to do
        }
    }
}
