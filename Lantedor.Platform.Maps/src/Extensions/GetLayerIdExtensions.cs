using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using System;

namespace Lantedor.Platform.Maps.Extensions
{
    /// <summary>
    /// map object helper methods.
    /// </summary>
    public static class GetLayerIdExtensions
    {
        /// <summary>
        /// Get the layer id of the map object.
        /// </summary>
        /// <param name="mapObject">IMapObject whose layer id is required.</param>
        /// <returns>Returns an IMapObject's layer Id.</returns>
        public static Guid GetLayerId(this IMapObject mapObject)
        {
            // The override applies only when the object supports it and it is not Guid.Empty;
            // otherwise the object's own LayerId is returned.
            return (mapObject is IOverrideLayerIdSupport overrideSupport && overrideSupport.OverrideLayerId != Guid.Empty) ? overrideSupport.OverrideLayerId : mapObject.LayerId;
        }

        /// <summary>
        /// Get the layer id of the map object view.
        /// </summary>
        /// <param name="view">IMapObjectView whose layer id is required.</param>
        /// <returns>Returns the view's override layer id when it has one, else its own LayerId.</returns>
        public static Guid GetLayerId(this IMapObjectView view)
        {
            return (view is IOverrideLayerIdSupport overrideSupport && overrideSupport.OverrideLayerId != Guid.Empty) ? overrideSupport.OverrideLayerId : view.LayerId;
        }
    }
}
