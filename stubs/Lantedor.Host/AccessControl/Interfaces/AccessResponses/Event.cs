// Stand-in for the host platform's access response event.
using System;

namespace Lantedor.AccessControl.Interfaces.AccessResponses
{
    public class Event
    {
        public DateTime TimeStamp { get; set; }
    }
}
