using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Plugins
{
    /// <summary>
    ///     Serves as a base class for all tile viewer factories.
    /// </summary>
    public abstract class TileViewerBuilder : ComponentBase, ITileViewer
    {
        #region Properties

        /// <summary>
        ///     Gets the priority of the component relative to others of the same type
        /// </summary>
        public virtual int Priority
        {
            // Default rank among tile viewer builders. Subclasses override it to be preferred over
            // others.
            get { return 0; }
        }

        /// <summary>
        ///     Gets the type of the component
        /// </summary>
        public override System.Guid Type
        {
            // Every subclass reports the same component type, so all of them are found as tile
            // view builders.
            get { return Common.Interfaces.Components.Components.TileViewBuilder; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        ///     Checks if this component can handle the given context.
        /// </summary>
        /// <param name="context">The given context.</param>
        /// <returns>
        ///     <c>true</c> if the factory supports that given context
        /// </returns>
        public virtual bool IsSupported(ITilePluginContext context)
        {
            // False by default, so a subclass is never picked for any context unless it overrides
            // this.
            return false;
        }

        /// <summary>
        ///     Gets the tile viewer.
        /// </summary>
        /// <returns>The tile viewer</returns>
        public abstract ITileViewerView CreateView();

        #endregion Methods
    }
}
