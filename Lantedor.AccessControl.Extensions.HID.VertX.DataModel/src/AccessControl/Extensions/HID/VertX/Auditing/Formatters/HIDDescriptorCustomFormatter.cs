// Formats the VertX unit settings the audit trail records (lists and flags) as text.
using System;
using System.Collections;
using System.Linq;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Auditing.Formatters
{
    public class HIDDescriptorCustomFormatter
    {
        /// <summary>The value as audit text: a list as its items joined by ", ", null as an empty text.</summary>
        public string Format(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is string s)
                return s;
            if (value is IEnumerable e)
                return string.Join(", ", e.Cast<object>().Select(Format));
            return value.ToString();
        }
    }
}
