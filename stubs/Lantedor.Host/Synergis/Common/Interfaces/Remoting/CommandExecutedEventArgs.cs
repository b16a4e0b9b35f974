// Stand-in for the host platform's arguments of a command executed on a remotable value (sent to its remote copies).
namespace Lantedor.Synergis.Common.Interfaces.Remoting
{
    public class CommandExecutedEventArgs : System.EventArgs
    {
        public CommandExecutedEventArgs(object source, System.Guid commandId, object[] arguments, RemotingScope scope)
        {
            Source = source;
            CommandId = commandId;
            Arguments = arguments;
            Scope = scope;
        }

        public object Source { get; }

        public System.Guid CommandId { get; }

        public object[] Arguments { get; }

        public RemotingScope Scope { get; }

        /// <summary>Where in nested owners the command was executed (each owner packs its position in).</summary>
        public int Index { get; set; }
    }
}
