// Stand-in for the host platform's request that an authentication role fetch and check its identity provider's metadata.
using System;

namespace Lantedor.Synergis.Routables.Actions.Diagnostic
{
    public class DiagnoseMetadataRequest
    {
        public DiagnoseMetadataRequest(Guid authenticationRole, Guid tracingId)
        {
            AuthenticationRole = authenticationRole;
            TracingId = tracingId;
        }

        /// <summary>The authentication role that checks its metadata.</summary>
        public Guid AuthenticationRole { get; }

        /// <summary>The id that the role's traces of this check carry as their context.</summary>
        public Guid TracingId { get; }
    }
}
