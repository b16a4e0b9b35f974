/*
 * Lets a combo entity browser pick only Map and EasyGISMap entities, shown through
 * EntityBrowserMapView.
 */
using Lantedor.Sentinel.Resources;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Allow user to select a map
    /// </summary>
    public sealed class ComboMapSelector : ComboEntityBrowser
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ComboMapSelector()
        {
            EmptySelectionMessage = TLanguage.GetString(12127);

        }

        /// <inheritdoc />
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);

            ViewType = typeof(EntityBrowserMapView);

            // Clearing first removes any types the base initialization may have set, so only the
            // two map types stay selectable.
            SelectableEntityTypes.Clear();
            SelectableEntityTypes.Add(Synergis.Common.Enumerations.EntityType.Map);
            SelectableEntityTypes.Add(Synergis.Common.Enumerations.EntityType.EasyGISMap);

            // Runs after the view and entity types are set, so both calls see the map-only setup.
            Refresh();
            Reset();
        }

    }
}
