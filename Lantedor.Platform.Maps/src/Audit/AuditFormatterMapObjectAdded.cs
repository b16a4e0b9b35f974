/*
 * Renders a map object addition as a localized sentence from resource 13141, with the member name
 * in {0} and the group name in {1}.
 */
using System.Globalization;
using Lantedor.Platform.Audit;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Directory.Proxy.Audit;

namespace Lantedor.Platform.Maps.Audit
{
    /// <summary>
    /// Format map object added audits.
    /// </summary>
    public class AuditFormatterMapObjectAdded : AuditFormatterEntityOwnership
    {
        /// <inheritdoc />
        protected override string GenerateMessage(string group, string member, CultureInfo culture)
        {
            string groupFormated = group;

            return string.Format(TLanguage.GetString(13141, culture), member, groupFormated);
        }
    }
}
