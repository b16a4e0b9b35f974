/*
 * Package source, Offline (0) or Online (1); Offline is the default.
 */
namespace TelroTo.Common
{
    public enum GpackSource
    {
        Offline = 0,
        Online = 1
    }
}
