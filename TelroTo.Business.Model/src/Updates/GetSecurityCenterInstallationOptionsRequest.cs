/*
 * Request expecting a sequence of Security Center installation options in reply, carrying the
 * machines and update bundles that were selected.
 */
using System.Collections.Generic;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Business.Model.Updates
{
    public class GetSecurityCenterInstallationOptionsRequest : IRequest<IEnumerable<SecurityCenterInstallationOptions>>
    {
        public IEnumerable<SlaveProductUpdateInformations> SelectedMachines { get; set; }
    }
}
