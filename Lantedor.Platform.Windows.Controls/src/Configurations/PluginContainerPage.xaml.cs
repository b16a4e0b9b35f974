/*
 * WPF configuration sub-page that shows a plugin's configuration page by handing it to the
 * presenter it takes from its base view.
 */
using Lantedor.Platform.Interfaces.UI.Pages;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Interaction logic for PluginContainerPage.xaml
    /// </summary>
    public partial class PluginContainerPage : ConfigurationSubPageView
    {
        private PluginContainerPagePresenter m_presenter;

        public PluginContainerPage()
        {
            this.InitializeComponent();
        }

        public void SetContent(IEntityConfigurationPage pluginPage)
        {
            // Call only after Initialize has run, because m_presenter stays null until then.
            m_presenter.SetContent(pluginPage);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The cast throws if the base Presenter is not a PluginContainerPagePresenter.
            m_presenter = (PluginContainerPagePresenter)this.Presenter;
        }
    }
}
