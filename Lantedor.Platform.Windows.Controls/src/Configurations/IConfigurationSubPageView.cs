using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// The view of a sub-page of a configuration page; its presenter creates it and hands itself over.
    /// </summary>
    public interface IConfigurationSubPageView
    {
        ConfigurationSubPagePresenter Presenter { get; }

        void Initialize(IWorkspace workspace, ConfigurationSubPagePresenter presenter);
    }

    /// <summary>
    /// The view of a sub-page, typed by its presenter.
    /// </summary>
    public interface IConfigurationSubPageView<out T> : IConfigurationSubPageView
        where T : ConfigurationSubPagePresenter
    {
        new T Presenter { get; }
    }
}
