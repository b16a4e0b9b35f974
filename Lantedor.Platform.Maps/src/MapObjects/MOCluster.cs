namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Mapping.Interface;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;

    /// <summary>
    /// Map object to deal with clusted pushpin.
    /// </summary>
    public class MOCluster : MapObject
    {
        /// <summary>
        /// Gets or sets the diameter.
        /// </summary>
        /// <value>
        /// The diameter.
        /// </value>
        public int Diameter { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is intersect.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is intersect; otherwise, <c>false</c>.
        /// </value>
        public bool IsIntersect { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is serializable.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is serializable; otherwise, <c>false</c>.
        /// </value>
        public override bool IsSerializable
        {
            // Clusters are built at run time from grouped pins, so they are never written to map
            // XML.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public List<IMapObject> Items { get; set; }

        /// <summary>
        /// Gets or sets the items bounding.
        /// </summary>
        /// <value>
        /// The items bounding.
        /// </value>
        public LatLngRectangle ItemsBounding { get; set; }

        /// <summary>
        /// Gets or sets the hits the layer id.
        /// </summary>
        /// <value>
        /// The hits the layer id.
        /// </value>
        public override Guid LayerId
        {
            get { return new Guid("{6ED1310F-A602-4C29-92DB-34FA69FAB725}"); }
        }

        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override Guid Type
        {
            get { return EntityTypeId.Cluster; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MOCluster"/> class.
        /// </summary>
        public MOCluster()
        {
            // Items starts as an empty list, so callers can add to it without a null check.
            Items = new List<IMapObject>();
            // The default diameter is 40; only this class can change it, because the setter is
            // private.
            Diameter = 40;
        }

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <returns></returns>
        public override IMapObjectView CreateView()
        {
            // Each call returns a new Cluster view for the grouped items.
            return new Cluster(this);
        }
    }
}
