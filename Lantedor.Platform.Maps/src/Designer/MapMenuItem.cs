/*
 * Menu item for the map designer that keeps a workspace and a designer, and re-evaluates its
 * enabled state whenever the designer reports that the map-loaded state has changed. Callers use
 * Initialize(workspace, designer), which stores both, hooks the designer's event and then runs the
 * overridable parameterless Initialize. Dispose unhooks that same event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Editor.Designer;

namespace Lantedor.Platform.Maps.Designer
{
    public class MapMenuItem : MenuItem, IDisposable
    {
        public MapEditorDesigner Designer { get; private set; }

        public IWorkspace Workspace { get; private set; }

        public virtual void Dispose()
        {
            UnsubscribeMapDesigner();
        }

        #region Event Handlers

        private void OnMapDesignerIsMapLoadedChanged(object sender, EventArgs e)
        {
            // Reruns the IsEnabled coercion so the item can follow the map being loaded or
            // unloaded.
            CoerceValue(IsEnabledProperty);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this menu item.
        /// </summary>
        public virtual void Initialize()
        {
        }

        public void Initialize(IWorkspace workspace, MapEditorDesigner designer)
        {
            Workspace = workspace;
            Designer = designer;

            SubscribeMapDesigner();
            // Runs last, so subclass setup already sees Workspace and Designer set.
            Initialize();
        }

        private void SubscribeMapDesigner()
        {
            if (Designer != null)
            {
                Designer.IsMapLoadedChanged += OnMapDesignerIsMapLoadedChanged;
            }
        }

        private void UnsubscribeMapDesigner()
        {
            if (Designer != null)
            {
                Designer.IsMapLoadedChanged -= OnMapDesignerIsMapLoadedChanged;
            }
        }

        #endregion
    }
}
