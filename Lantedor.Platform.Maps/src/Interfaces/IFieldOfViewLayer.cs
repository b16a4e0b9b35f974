using System.Collections.Generic;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Platform.Maps.Interfaces
{
    /// <summary>
    /// Represents a class that contains field of view items
    /// </summary>
    internal interface IFieldOfViewLayer
    {
        /// <summary>
        /// A null filter means every field of view is invalidated; otherwise only those tied to the
        /// given shapes are.
        /// </summary>
        void InvalidateFieldOfViews(List<ShapeItem> shapesFilter = null);
    }
}
