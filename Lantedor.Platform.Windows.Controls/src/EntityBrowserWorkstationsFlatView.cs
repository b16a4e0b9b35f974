using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The EntityBrowserWorkstationsFlatView Class.
    /// </summary>
    public sealed class EntityBrowserWorkstationsFlatView : EntityBrowserFlatView
    {
        /// <summary>
        /// Gets a value indicating whether this view can insert the specified entity.
        /// </summary>
        /// <param name="entity">The BO entity.</param>
        /// <returns>
        /// <c>True</c> if this instance can insert the specified entity; false otherwise.
        /// </returns>
        public override bool CanInsertEntity(IBOEntity entity)
        {
            // Workstations are shown only when visible, and the base rule is not applied to them;
            // every other entity falls back to the base rule.
            if (entity is IBOWorkstation workstation)
            {
                return workstation.IsVisible;
            }

            return base.CanInsertEntity(entity);
        }
    }
}
