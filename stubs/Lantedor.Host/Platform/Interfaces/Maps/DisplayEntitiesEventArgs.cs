// Stand-in for the host platform's request to show entities in tiles, which a listener may take over (Lantedor.Platform.Interfaces.Maps.DisplayEntitiesEventArgs).
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class DisplayEntitiesEventArgs : EventArgs
    {
        public DisplayEntitiesEventArgs(IList<Guid> entities, bool forceDisplay, int? monitorId, bool displayInNewTask)
        {
            Entities = entities;
            ForceDisplay = forceDisplay;
            MonitorId = monitorId;
            DisplayInNewTask = displayInNewTask;
        }

        public IList<Guid> Entities { get; }

        public bool ForceDisplay { get; }

        /// <summary>The monitor to show them on, or null for the current one.</summary>
        public int? MonitorId { get; }

        public bool DisplayInNewTask { get; }

        /// <summary>Set by a listener that showed the entities itself.</summary>
        public bool Handled { get; set; }
    }
}
