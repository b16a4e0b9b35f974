// Stand-in for the host platform's operating system families (Lantedor.Utils.OperatingSystemFamily).
namespace Lantedor.Utils
{
    public enum OperatingSystemFamily
    {
        Windows,
        Linux,
        MacOS
    }
}
