using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// The licence view: one tab per licence section of its <see cref="LicenseViewPresenter"/>. It owns every licence
    /// page; the presenter decides which of them are shown as sections.
    /// </summary>
    public class LicenseView : UserControl, ICompositeLicenceView
    {
        private readonly TabControl m_sections;
        private readonly List<LicenseCustomPage> m_customPages = new List<LicenseCustomPage>();

        public LicenseView()
        {
            LicenseOverviewPage = new LicenseOverviewPage();
            LicenseCertificatesPage = new LicenseCertificates();
            LicensePurchaseOrderPage = new LicensePurchaseOrderPage();
            LicenseSecurityCenterPage = new LicenseSecurityCenterPage();
            LicenseSynergisPage = new LicenseSynergisPage();
            LicenseMissionControlPage = new OptionsLicensePage();
            LicenseOmnicastPage = new LicenseOmnicastPage();
            LicenseAutoVuPage = new LicenseAutoVuPage();
            LicensePlanManagerPage = new LicensePlanManagerPage();
            LicenseMobilePage = new LicenseMobile();
            LicenseCommunicationsPage = new OptionsLicensePage();

            Presenter = new LicenseViewPresenter();

            // Each section is a UserControlContainer; its tab shows the contained page.
            var page = new FrameworkElementFactory(typeof(ContentPresenter));
            page.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(LicenseViewPresenter.UserControlContainer.UserControl)));
            m_sections = new TabControl
            {
                ItemsSource = Presenter.LicenseSections,
                ContentTemplate = new DataTemplate { VisualTree = page },
            };
            Content = m_sections;
        }

        /// <summary>The presenter that loads the licence and fills the sections.</summary>
        public LicenseViewPresenter Presenter { get; }

        /// <summary>The index of the section shown, -1 when none.</summary>
        public int SelectedIndex
        {
            get { return m_sections.SelectedIndex; }
            set { m_sections.SelectedIndex = value; }
        }

        public LicenseOverviewPage LicenseOverviewPage { get; }

        public LicenseCertificates LicenseCertificatesPage { get; }

        public LicensePurchaseOrderPage LicensePurchaseOrderPage { get; }

        public LicenseSecurityCenterPage LicenseSecurityCenterPage { get; }

        public LicenseSynergisPage LicenseSynergisPage { get; }

        public OptionsLicensePage LicenseMissionControlPage { get; }

        public LicenseOmnicastPage LicenseOmnicastPage { get; }

        public LicenseAutoVuPage LicenseAutoVuPage { get; }

        public LicensePlanManagerPage LicensePlanManagerPage { get; }

        public LicenseMobile LicenseMobilePage { get; }

        public OptionsLicensePage LicenseCommunicationsPage { get; }

        public IList<LicenseCustomPage> LicenseCustomPages => m_customPages;

        /// <summary>
        /// Gives the workspace to the pages that use it, then lets the presenter build the sections from the pages.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            LicenseOverviewPage.Initialize(workspace);
            foreach (var optionsPage in new OptionsLicensePage[] { LicenseOmnicastPage, LicenseAutoVuPage, LicenseSecurityCenterPage, LicenseSynergisPage, LicenseMissionControlPage, LicenseMobilePage, LicensePlanManagerPage, LicenseCommunicationsPage })
            {
                optionsPage.Initialize(workspace);
            }

            Presenter.InitializeView(this);
        }
    }
}
