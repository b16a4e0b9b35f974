// Stand-in for the host platform's option of the system's licence.

namespace Lantedor.Synergis.Common.Licenses
{
    public class LicenseOption
    {
        public LicenseOption(LicenseOptionValue value)
        {
            Value = value;
        }

        public LicenseOptionValue Value { get; }
    }
}
