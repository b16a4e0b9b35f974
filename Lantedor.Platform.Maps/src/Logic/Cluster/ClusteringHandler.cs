namespace Lantedor.Platform.Maps.Logic.Cluster
{
    using Lantedor.Geometry;
    using Lantedor.Mapping.Interface;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.MapObjects;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Groups the map objects that would overlap on screen into clusters.
    /// </summary>
    public static class ClusteringHandler
    {
        /// <summary>
        /// Groups the items whose pixel positions, at the engine's current view, are closer than a cluster's diameter.
        /// Each item joins the first group whose first item is within that distance; a group of one item gives the item
        /// itself, a larger group a <see cref="MOCluster"/> at the groups' mean position holding its items. Items the
        /// engine cannot place are returned as themselves. Positions are read on the dispatcher's thread.
        /// </summary>
        public static IEnumerable<IMapObject> Clusterize(Dispatcher dispatcher, IList<IMapObject> items, IMapEngine mapEngine, CancellationToken token)
        {
            var result = new List<IMapObject>();
            if (items == null || items.Count == 0)
            {
                return result;
            }

            if (mapEngine == null)
            {
                result.AddRange(items);
                return result;
            }

            var positions = GetPixelPositions(dispatcher, items, mapEngine);
            var diameter = new MOCluster().Diameter;
            var groups = new List<Tuple<Point, List<IMapObject>>>();

            for (int i = 0; i < items.Count; i++)
            {
                if (token.IsCancellationRequested)
                {
                    return result;
                }

                var position = positions[i];
                if (position == null)
                {
                    result.Add(items[i]);
                    continue;
                }

                var group = groups.FirstOrDefault(g => (g.Item1 - position.Value).Length < diameter);
                if (group == null)
                {
                    groups.Add(Tuple.Create(position.Value, new List<IMapObject> { items[i] }));
                }
                else
                {
                    group.Item2.Add(items[i]);
                }
            }

            foreach (var group in groups)
            {
                result.Add(group.Item2.Count == 1 ? group.Item2[0] : CreateCluster(group.Item2));
            }

            return result;
        }

        private static MOCluster CreateCluster(List<IMapObject> items)
        {
            return new MOCluster
            {
                Items = items,
                Latitude = items.Average(item => item.Latitude),
                Longitude = items.Average(item => item.Longitude),
                ItemsBounding = new LatLngRectangle(items.Select(item => new Coordinate(item.Latitude, item.Longitude))),
            };
        }

        private static IList<Point?> GetPixelPositions(Dispatcher dispatcher, IList<IMapObject> items, IMapEngine mapEngine)
        {
            Func<IList<Point?>> read = () => items.Select(item => mapEngine.CoordinateToPixel(new Coordinate(item.Latitude, item.Longitude))).ToList();
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                return read();
            }

            return dispatcher.Invoke(read);
        }
    }
}
