using System;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model
{
    /// <summary>
    /// Represents the bootstrap information of a unit.
    /// Provides the minimum information needed to connect the unit to the Certificate Authority (CA).
    /// </summary>
    public class BootstrapInformation : IEquatable<BootstrapInformation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BootstrapInformation"/> class.
        /// </summary>
        /// <param name="securityPolicy">The security policy for bootstrap.</param>
        /// <param name="certificateChain">The CA's certificate and its chain.</param>
        /// <param name="certificateProfileUri">The certificate profile URI that should be used to get a certificate.</param>
        public BootstrapInformation(BootstrapSecurityPolicy securityPolicy, CertificateChain certificateChain, Uri certificateProfileUri)
        {
            // No argument is checked, so any of the three may be null; Equals counts two nulls in
            // the same member as a match.
            SecurityPolicy = securityPolicy;
            CertificateChain = certificateChain;
            CertificateProfileUri = certificateProfileUri;
        }

        /// <summary>
        /// Gets the security policy for bootstrap.
        /// </summary>
        public BootstrapSecurityPolicy SecurityPolicy { get; }

        /// <summary>
        /// Gets the CA's certificate and its chain.
        /// </summary>
        public CertificateChain CertificateChain { get; }

        /// <summary>
        /// Gets the certificate profile URI that should be used to get a certificate.
        /// </summary>
        public Uri CertificateProfileUri { get; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(BootstrapInformation other)
        {
            // A member matches when both sides are the same reference, including both null, or
            // when the left one's Equals returns true. A null on one side only fails the whole
            // comparison. The chain compares by content regardless of order.
            return other != null && (SecurityPolicy == other.SecurityPolicy || SecurityPolicy?.Equals(other.SecurityPolicy) == true) &&
                    (CertificateChain == other.CertificateChain || CertificateChain?.Equals(other.CertificateChain) == true) &&
                    (CertificateProfileUri == other.CertificateProfileUri || CertificateProfileUri?.Equals(other.CertificateProfileUri) == true);
        }
    }
}
