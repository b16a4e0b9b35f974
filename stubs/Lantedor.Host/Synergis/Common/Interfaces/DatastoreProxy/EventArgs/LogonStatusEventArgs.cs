// Stand-in for the host platform's progress notice of a logon: the result code reached (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LogonStatusEventArgs).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LogonStatusEventArgs : System.EventArgs
    {
        public LogonStatusEventArgs(LogonResult code)
        {
            Code = code;
        }
    
        public LogonResult Code { get; }
    }
}
