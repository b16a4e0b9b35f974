// Stand-in for the host platform's named text ids of the reporting texts (members as the code names them). TLanguage answers a named id with its name.

namespace Lantedor.Sentinel.Resources
{
    public enum TLID
    {
        RegionFormat,
        Any,
    }
}
