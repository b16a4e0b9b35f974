// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): compares two versions of an audited
// object property by property and makes an audit entry for each audited property that changed. Properties marked
// [DrillDownAudit] are walked into; [CustomAudit] properties are handed to their formatter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Lantedor.Platform.Audit
{
    public static class AuditExtractionEngine
    {
        public static IEnumerable<AuditData> GetAuditData(Guid entityId, object oldValue, object newValue)
        {
            var type = (newValue ?? oldValue)?.GetType();
            if (type == null)
                return Enumerable.Empty<AuditData>();

            var result = new List<AuditData>();
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var attribute = property.GetCustomAttributes<AuditAttribute>(true).FirstOrDefault();
                if (attribute == null || property.GetIndexParameters().Length > 0)
                    continue;

                var before = oldValue == null ? null : property.GetValue(oldValue);
                var after = newValue == null ? null : property.GetValue(newValue);

                if (attribute is DrillDownAuditAttribute)
                    result.AddRange(GetAuditData(entityId, before, after));
                else if (attribute is CustomAuditAttribute custom)
                    result.AddRange(custom.CreateFormatter().GetAuditData(new AuditDataStorage(entityId, attribute.PropertyId, before, after), attribute));
                else if (ToText(before) != ToText(after))
                    result.Add(new AuditData(entityId, attribute.PropertyId, ToText(before), ToText(after)));
            }
            return result;
        }

        private static string ToText(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is string text)
                return text;
            if (value is System.Collections.IEnumerable items)
                return string.Join(", ", items.Cast<object>().Select(ToText));
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
