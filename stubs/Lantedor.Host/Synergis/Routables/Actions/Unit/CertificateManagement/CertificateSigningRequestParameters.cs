// Stand-in for the host platform's parameters of a certificate signing request sent to a unit.
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Lantedor.Platform.Common;

namespace Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement
{
    public class CertificateSigningRequestParameters
    {
        public CertificateSigningRequestParameters(DistinguishedName subject, IEnumerable<string> subjectAlternativeNames, GregorianDuration validityPeriod, IEnumerable<X509Extension> extensions)
        {
            Subject = subject;
            SubjectAlternativeNames = subjectAlternativeNames.ToList();
            ValidityPeriod = validityPeriod;
            Extensions = extensions.ToList();
        }

        public DistinguishedName Subject { get; }
        public IReadOnlyList<string> SubjectAlternativeNames { get; }
        public GregorianDuration ValidityPeriod { get; }
        public IReadOnlyList<X509Extension> Extensions { get; }
    }
}
