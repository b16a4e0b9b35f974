// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): an audited property's identity.
using System;

namespace Lantedor.Platform.Audit
{
    public interface IAuditAttribute
    {
        /// <summary>The audited property's id.</summary>
        Guid PropertyId { get; }

        /// <summary>The string resource that describes the property.</summary>
        int ResourceId { get; }
    }
}
