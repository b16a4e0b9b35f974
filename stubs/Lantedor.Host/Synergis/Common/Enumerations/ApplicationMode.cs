// Stand-in for the host platform's application mode of a client (saved in ApplicationMode.xml, or given on the command line).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ApplicationMode
    {
        Unknown = -1,
        None = 0,
        Native,
        Server
    }
}
