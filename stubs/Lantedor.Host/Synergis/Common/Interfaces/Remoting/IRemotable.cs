// Stand-in for the host platform's contract of a value whose changes are sent to remote copies.
namespace Lantedor.Synergis.Common.Interfaces.Remoting
{
    public interface IRemotable
    {
        event System.EventHandler<ModifiedEventArgs> Modified;
    
        /// <summary>Whether the object can be sent to a remote copy.</summary>
        bool IsRemotable { get; }
    }
}
