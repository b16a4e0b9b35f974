// Stand-in for the host platform's arguments of a change of a remotable value.
namespace Lantedor.Synergis.Common.Interfaces.Remoting
{
    public class ModifiedEventArgs : System.EventArgs
    {
        public ModifiedEventArgs(object source, System.Windows.DependencyPropertyChangedEventArgs change, RemotingScope scope)
        {
            Source = source;
            Change = change;
            Scope = scope;
        }

        public object Source { get; }

        public System.Windows.DependencyPropertyChangedEventArgs Change { get; }

        public RemotingScope Scope { get; }
    
        /// <summary>Where the change happened inside its source (a tile's number; -1 when not found).</summary>
        public int Index { get; set; }
    }
}
