namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Transparency tool dashboard interaction logic
    /// </summary>
    /// <seealso cref="ToolDashboard" />
    public sealed partial class TransparencyDashboard : ToolDashboard
    {
        #region Instance Fields

        private readonly TransparencyTool m_tool;

        #endregion Instance Fields

        #region Constructors

        internal TransparencyDashboard(TransparencyTool tool)
        {
            // The XAML must load before DataContext is set.
            InitializeComponent();

            // The swatch's Color binding reads from the tool through this data context.
            DataContext = tool;
            m_tool = tool;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Occurs when [button color picker click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonColorPickerClick(object sender, RoutedEventArgs e)
        {
            OnColorPickerActivated();
        }

        /// <summary>
        /// Occurs when [color picker activated].
        /// </summary>
        private void OnColorPickerActivated()
        {
            ShowColorPicker();
        }

        /// <summary>
        /// Shows the color picker.
        /// </summary>
        private void ShowColorPicker()
        {
            // The dialog opens on the tool's current colour, owned by and centred on the hosting
            // window, and is disposed when it closes.
            using (var dlg = new ColorPickerDlg
            {
                Owner = Window.GetWindow(this),
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                StartingColor = m_tool.Color
            })
            {
                // A null dialog result counts as not accepted. Only an accepted dialog changes the
                // tool's colour; closing or cancelling leaves it unchanged.
                if (dlg.ShowDialog().GetValueOrDefault())
                {
                    m_tool.Color = dlg.SelectedColor;
                }
            }
        }

        #endregion Methods
    }
}
