/*
 * Renders a map object removal from resource 13142, placing the member name in {0} and the group
 * name in {1}.
 */
using Lantedor.Directory.Proxy.Audit;
using Lantedor.Sentinel.Resources;
using System.Globalization;

namespace Lantedor.Platform.Maps.Audit
{
    /// <summary>
    /// Format map object removed audits.
    /// </summary>
    public class AuditFormatterMapObjectRemoved : AuditFormatterEntityOwnership
    {
        /// <inheritdoc />
        protected override string GenerateMessage(string group, string member, CultureInfo culture)
        {
            return string.Format(TLanguage.GetString(13142, culture), member, group);
        }
    }
}
