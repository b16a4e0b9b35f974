/*
 * Hosts a custom configuration page: it keeps the page it is given and, once base initialization
 * has run, casts its Presenter to CustomConfigPageContainerPresenter.
 */
using System.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Platform.Windows.Controls.Configurations.CustomConfigPage
{
    public partial class CustomConfigPageContainer : ConfigurationSubPageView
    {
        #region Variables

        private CustomConfigPageContainerPresenter m_presenter;
        private ICustomConfigPage m_configPage;

        #endregion

        #region Constructors

        public CustomConfigPageContainer(ICustomConfigPage configPage)
        {
            m_configPage = configPage;
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        protected override void Initialize()
        {
            base.Initialize();
            // A direct cast, so a presenter of any other type throws InvalidCastException here.
            m_presenter = (CustomConfigPageContainerPresenter)Presenter;
        }

        #endregion
    }
}
