// Stand-in for the host platform's event data naming a set of entities (the selection of a map).
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class GuidsEventArgs : EventArgs
    {
        public List<Guid> SelectedGuids { get; set; } = new List<Guid>();
    }
}
