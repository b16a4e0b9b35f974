using Lantedor.Platform.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model
{
    /// <summary>
    /// Represents a certificate chain.
    /// </summary>
    public class CertificateChain : IEquatable<CertificateChain>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateChain"/> class.
        /// </summary>
        /// <param name="certificate">The end certificate in PEM format.</param>
        /// <param name="chain">the additional certificates that are combined with the end certificate to populate the X509Certificate2.Chain property in PEM format.</param>
        public CertificateChain(string certificate, IEnumerable<string> chain)
        {
            // Chain is kept as the sequence passed in. Equals enumerates it on every call, so a
            // lazy sequence is re-run each time.
            Certificate = certificate;
            Chain = chain;
        }

        /// <summary>
        /// Gets the end certificate in PEM format
        /// </summary>
        public string Certificate { get; }

        /// <summary>
        /// Gets the additional certificates that are combined with the end certificate to populate the X509Certificate2.Chain property in PEM format.
        /// </summary>
        public IEnumerable<string> Chain { get; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(CertificateChain other)
        {
            // Certificate uses ordinal string equality. Chain ignores order but keeps duplicates:
            // ["B","A"] equals ["A","B"], but ["A","A","B"] does not equal ["A","B","B"]. Two null
            // chains match; a null on one side does not.
            return other != null && Certificate == other.Certificate &&
                    (Chain == other.Chain || (other.Chain != null && Chain?.OrderBy(c => c).SequenceEqual(other.Chain.OrderBy(c => c)) == true));
        }
    }
}
