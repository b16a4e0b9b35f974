// Stand-in for the host platform's audit library (Lantedor.Platform.Audit.Formatters): base of the loader each
// assembly gives the audit host; AddAuditAttributes registers the assembly's audited properties.
using System.Collections.Generic;

namespace Lantedor.Platform.Audit.Formatters
{
    public abstract class AuditFormatterLoaderBase
    {
        private readonly List<IAuditAttribute> m_auditAttributes = new List<IAuditAttribute>();

        /// <summary>What AddAuditAttributes registered, in order.</summary>
        public IReadOnlyList<IAuditAttribute> AuditAttributes => m_auditAttributes;

        public abstract void AddAuditAttributes();

        protected void AddAuditAttributes(IEnumerable<IAuditAttribute> auditAttributes)
        {
            foreach (IAuditAttribute auditAttribute in auditAttributes)
            {
                AddAuditAttribute(auditAttribute);
            }
        }

        protected void AddAuditAttribute(IAuditAttribute auditAttribute) => m_auditAttributes.Add(auditAttribute);
    }
}
