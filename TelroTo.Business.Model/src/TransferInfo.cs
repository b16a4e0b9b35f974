/*
 * A transfer's state, source and destination. All three are set by the constructor and are
 * read-only to callers because their setters are private.
 */
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    public class TransferInfo
    {
        public string Destination { get; private set; }

        public string Source { get; private set; }

        public TransferState State { get; private set; }

        public TransferInfo(TransferState state, string source, string destination)
        {
            State = state;
            Source = source;
            Destination = destination;
        }
    }
}
