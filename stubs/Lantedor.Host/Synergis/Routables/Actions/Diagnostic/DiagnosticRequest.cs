// Stand-in for the host platform's request for an entity's diagnostic, sent to a role.
using System;

namespace Lantedor.Synergis.Routables.Actions.Diagnostic
{
    public class DiagnosticRequest
    {
        public DiagnosticRequest(Guid entity) => Entity = entity;

        /// <summary>The entity to diagnose.</summary>
        public Guid Entity { get; }
    }
}
