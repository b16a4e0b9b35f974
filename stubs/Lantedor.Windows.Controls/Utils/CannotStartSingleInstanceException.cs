// Stand-in for the host platform's WPF toolkit (Lantedor.Windows.Controls): raised when the
// single-instance check cannot create or open its named mutex.
using System;

namespace Lantedor.Utils
{
    [Serializable]
    public class CannotStartSingleInstanceException : Exception
    {
        public CannotStartSingleInstanceException(string mutexName, Exception innerException)
            : base("Cannot verify the single instance through mutex " + mutexName + ".", innerException)
        {
        }
    }
}
