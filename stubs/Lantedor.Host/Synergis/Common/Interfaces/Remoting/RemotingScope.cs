// Stand-in for the host platform's scope of a change sent to remote copies.
namespace Lantedor.Synergis.Common.Interfaces.Remoting
{
    public enum RemotingScope
    {
        None,
        Local,
        All,
        Page,
    }
}
