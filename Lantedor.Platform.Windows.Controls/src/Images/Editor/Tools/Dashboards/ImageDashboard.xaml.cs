/*
 * Dashboard for the image tool that loads its XAML and binds it to the given ImageTool by making
 * that tool its DataContext.
 */
namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ImageDashboard.xaml
    /// </summary>
    public partial class ImageDashboard : ToolDashboard
    {
        public ImageDashboard(ImageTool tool)
        {
            this.InitializeComponent();
            this.DataContext = tool;
        }
    }
}
