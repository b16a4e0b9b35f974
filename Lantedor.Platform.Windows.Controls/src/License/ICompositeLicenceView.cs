using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// The view that holds every licence page the licence presenter shows as a section.
    /// </summary>
    public interface ICompositeLicenceView
    {
        LicenseOverviewPage LicenseOverviewPage { get; }

        LicenseCertificates LicenseCertificatesPage { get; }

        LicensePurchaseOrderPage LicensePurchaseOrderPage { get; }

        LicenseSecurityCenterPage LicenseSecurityCenterPage { get; }

        LicenseSynergisPage LicenseSynergisPage { get; }

        OptionsLicensePage LicenseMissionControlPage { get; }

        LicenseOmnicastPage LicenseOmnicastPage { get; }

        LicenseAutoVuPage LicenseAutoVuPage { get; }

        LicensePlanManagerPage LicensePlanManagerPage { get; }

        LicenseMobile LicenseMobilePage { get; }

        OptionsLicensePage LicenseCommunicationsPage { get; }

        /// <summary>
        /// The pages of the licence's custom sections; the presenter adds and clears them.
        /// </summary>
        IList<LicenseCustomPage> LicenseCustomPages { get; }
    }
}
