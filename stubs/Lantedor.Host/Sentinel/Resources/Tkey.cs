// Stand-in for the host's named text keys (the string table answers a key with its name).
namespace Lantedor.Sentinel.Resources
{
    public enum Tkey
    {
        Misc_Unknown,
    }
}
