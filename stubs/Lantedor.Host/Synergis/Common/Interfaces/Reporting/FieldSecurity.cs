// Stand-in for the host platform's security level of a report field's data.

namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public enum FieldSecurity
    {
        None = 0,
        Read,
        Contextual,
    }
}
