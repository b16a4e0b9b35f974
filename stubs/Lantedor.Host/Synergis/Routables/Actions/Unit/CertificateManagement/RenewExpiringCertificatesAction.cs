// Stand-in for the host platform's action asking the unit assistant role to renew the certificates of units.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement
{
    public class RenewExpiringCertificatesAction : RoutableAction
    {
        public IReadOnlyList<Guid> UnitGuids { get; set; }
        public CertificateSigningRequestParameters Parameters { get; set; }
        public TimeSpan RenewalPeriod { get; set; }
        public CertificateUpdateParametersSource ParametersSource { get; set; }
        public CertificateUpdateReason Reason { get; set; }
        public TargetedEntities TargetedEntities { get; set; }
    }
}
