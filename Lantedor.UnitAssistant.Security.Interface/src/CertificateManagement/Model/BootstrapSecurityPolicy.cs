using Lantedor.Platform.Common;
using System;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model
{
    /// <summary>
    /// Represents the bootstrap security policy of a unit.
    /// </summary>
    public class BootstrapSecurityPolicy : IEquatable<BootstrapSecurityPolicy>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BootstrapSecurityPolicy"/> class.
        /// </summary>
        /// <param name="maxTimeToLive">The maximum certificate Time To Live (TTL) used for bootstrap.</param>
        /// <param name="maxNotBefore">The maximum certificate Not Before (NB) used for bootstrap.</param>
        public BootstrapSecurityPolicy(GregorianDuration maxTimeToLive, GregorianDuration maxNotBefore)
        {
            // Both limits are stored as given. Nothing here checks their sign or how they relate
            // to each other.
            MaxTimeToLive = maxTimeToLive;
            MaxNotBefore = maxNotBefore;
        }

        /// <summary>
        /// Gets the maximum certificate Time To Live (TTL) used for bootstrap.
        /// </summary>
        public GregorianDuration MaxTimeToLive { get; }

        /// <summary>
        /// Gets the maximum certificate Not Before (NB) used for bootstrap.
        /// </summary>
        public GregorianDuration MaxNotBefore { get; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(BootstrapSecurityPolicy other)
        {
            // Both limits must match under GregorianDuration's == operator. A null other always
            // gives false.
            return other != null && MaxTimeToLive == other.MaxTimeToLive && MaxNotBefore == other.MaxNotBefore;
        }
    }
}
