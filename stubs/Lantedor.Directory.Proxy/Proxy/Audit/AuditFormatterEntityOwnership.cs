// Stand-in for the host platform's directory audit formatters (Lantedor.Directory.Proxy.Audit): an entity added to or
// removed from a group; the entry's new value names the member added, its old value the member removed.
using System.Globalization;
using Lantedor.Platform.Audit;

namespace Lantedor.Directory.Proxy.Audit
{
    public abstract class AuditFormatterEntityOwnership : AuditFormatter
    {
        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            var member = string.IsNullOrEmpty(data.NewValue) ? data.OldValue : data.NewValue;
            return new AuditDataDisplay(data, GenerateMessage(GetNames(data, culture), member, culture));
        }

        protected abstract string GenerateMessage(string group, string member, CultureInfo culture);
    }
}
