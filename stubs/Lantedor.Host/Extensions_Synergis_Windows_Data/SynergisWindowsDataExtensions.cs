// Stand-in for the host platform's extension-method namespace Lantedor.Extensions_Synergis_Windows_Data, which ModuleBase imports; none of its members is called.

namespace Lantedor.Extensions_Synergis_Windows_Data
{
    public static class SynergisWindowsDataExtensions
    {
    }
}
