using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AutoVu;

namespace AutoVu.Maps
{
    /// <summary>
    /// A plate read or hit drawn on the map of an AutoVu report, at the place where the plate was read.
    /// </summary>
    public class LprMapVisual : Lantedor.Platform.Windows.Controls.Maps.IMapVisual
    {
        /// <summary>The id of the map layer that holds the reads of a reads report.</summary>
        public static readonly Guid ReadsLayerId = new Guid("{6F0C2B8E-3D4A-4E5B-9C1D-2A7E8F9B0C31}");

        /// <summary>The id of the map layer that holds the hits of a hits report.</summary>
        public static readonly Guid HitsLayerId = new Guid("{B4E1D7A2-8C3F-4A69-B05E-7D2C1F9E6A42}");

        /// <summary>The workspace the visual was made in.</summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>The kind of event the visual shows (a read or a hit).</summary>
        public EventType EventType { get; private set; }

        /// <summary>The read it shows.</summary>
        public PlateRead PlateRead { get; private set; }

        /// <summary>The entity the visual belongs to (empty when none).</summary>
        public Guid EntityGuid { get; private set; }

        /// <summary>Where the plate was read.</summary>
        public Coordinate Location { get; set; }

        /// <summary>Binds the visual to its workspace and to the read it shows.</summary>
        public void Initialize(IWorkspace workspace, EventType eventType, PlateRead plateRead, Guid entityGuid)
        {
            Workspace = workspace;
            EventType = eventType;
            PlateRead = plateRead;
            EntityGuid = entityGuid;
        }
    }
}
