// Stand-in for the host platform's value of a licence option.

namespace Lantedor.Synergis.Common.Licenses
{
    public class LicenseOptionValue
    {
        public LicenseOptionValue(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; }
    }
}
