namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// The non-generic base that XAML can name for <see cref="SubPagesGroupPage"/>.
    /// </summary>
    public class SubPagesGroupPageBase : ConfigurationSubPageView<ConfigurationSubPagesGroupPresenter>
    {
    }

    /// <summary>
    /// The view of a <see cref="ConfigurationSubPagesGroupPresenter"/>: one tab per sub-page of the group, each showing
    /// the sub-page's own view.
    /// </summary>
    public partial class SubPagesGroupPage : SubPagesGroupPageBase
    {
        public SubPagesGroupPage()
        {
            InitializeComponent();
        }
    }
}
