/*
 * Models a wall as a fixed list of points that always blocks field of view, ignoring altitude and
 * rotation. The constructor stores the list and derives, once, a center from the point averages
 * and whether the shape is an open polyline. The wall is always reported as inside the view area.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Platform.Common;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Windows.Data;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Maps.Items
{
    public class WallItem : IFieldOfViewBlockingItem
    {
        public double Altitude
        {
            get
            {
                return 0.0;
            }
        }

        public bool BlockFieldOfView
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Blocking does not depend on altitude, which is fixed at 0.
        /// </summary>
        public bool BlockFieldOfViewUsingAltitude
        {
            get
            {
                return false;
            }
        }

        public bool CanRotate
        {
            get
            {
                return false;
            }
        }

        public bool InViewArea
        {
            get;
            private set;
        }

        public bool IsPolyline
        {
            get;
            private set;
        }

        /// <summary>
        /// Average of the points' Y values, computed once in the constructor.
        /// </summary>
        public double Latitude
        {
            get;
            private set;
        }

        public double Longitude
        {
            get;
            private set;
        }

        /// <summary>
        /// The same list instance passed to the constructor. Later edits to it do not update
        /// Latitude, Longitude or IsPolyline.
        /// </summary>
        public List<Point> Points
        {
            get;
            private set;
        }

        public double Rotation
        {
            get
            {
                return 0.0;
            }
        }

        public WallItem(List<Point> points)
        {
            this.Points = points;
            Initialize();
        }

        private void Initialize()
        {
            // Example: points (0,0), (4,0), (4,2) give Latitude 2/3 ≈ 0.667 and Longitude 8/3 ≈
            // 2.667. An empty list makes Average throw InvalidOperationException, and a null list
            // throws ArgumentNullException.
            this.Latitude = this.Points.Select((Point p) => p.Y).Average();
            this.Longitude = this.Points.Select((Point p) => p.X).Average();
            // An open path needs at least three points with different ends. For example, (0,0),
            // (4,0), (4,2) is a polyline, but adding (0,0) at the end closes it into a ring. Two
            // points are never a polyline.
            this.IsPolyline = (this.Points.Count > 2 && !this.Points.First().Equals(this.Points.Last()));
            this.InViewArea = true;
        }
    }
}
