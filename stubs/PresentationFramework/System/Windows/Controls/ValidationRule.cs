// Stand-in for WPF's System.Windows.Controls.ValidationRule (tests under Mono): checks a bound value.
using System.Globalization;

namespace System.Windows.Controls
{
    public abstract class ValidationRule
    {
        public abstract ValidationResult Validate(object value, CultureInfo cultureInfo);
    }
}
