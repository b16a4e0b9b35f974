using Lantedor.Platform.Windows.Controls.ToolbarItems;
using Lantedor.Windows.Controls.SurfaceEditor;
using System;
using System.Windows;
using System.Windows.Input;
using WorkspaceInterface = Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Defines the map selector as a toolbar item.
    /// </summary>
    public sealed class ComboMapSelectorToolbarItem : DesignerToolbarItem, IDisposable
    {
        public static readonly DependencyProperty ComboMapProperty = DependencyProperty.Register("ComboMap", typeof(ComboMapSelector), typeof(ComboMapSelectorToolbarItem));

        /// <summary>
        /// Each instance starts with a new RoutedCommand that has no handler bound, so a selection
        /// does nothing until the owner sets a real command.
        /// </summary>
        public static readonly DependencyProperty SelectMapCommandProperty = DependencyProperty.Register("SelectMapCommand", typeof(ICommand), typeof(ComboMapSelectorToolbarItem), new PropertyMetadata(new RoutedCommand()));

        /// <summary>
        /// Gets or sets the combo map.
        /// </summary>
        public ComboMapSelector ComboMap
        {
            get
            {
                return (ComboMapSelector)GetValue(ComboMapProperty);
            }

            set
            {
                SetValue(ComboMapProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the select map command.
        /// </summary>
        public ICommand SelectMapCommand
        {
            get
            {
                return (ICommand)GetValue(SelectMapCommandProperty);
            }

            set
            {
                SetValue(SelectMapCommandProperty, value);
            }
        }

        /// <summary>
        /// Initializes the specified combo map.
        /// </summary>
        /// <param name="comboMap">The combo map.</param>
        /// <param name="workspace">The workspace.</param>
        /// <param name="defaultMapGuid">The default map GUID.</param>
        public void Initialize(ComboMapSelector comboMap, WorkspaceInterface.IWorkspace workspace, Guid? defaultMapGuid)
        {
            // Base initialization runs first, before any map selector is attached.
            Initialize();
            ComboMap = comboMap;
            // The selector gets the workspace before Refresh, so the refresh can load maps from
            // it.
            ComboMap.Initialize(workspace);

            // With no default map, a plain refresh is done; otherwise the given map is
            // preselected.
            if (defaultMapGuid == null)
            {
                ComboMap.Refresh();
            }
            else
            {
                ComboMap.Refresh(defaultMapGuid.Value);
            }

            // The handler is attached only after the first refresh, so the initial preselection
            // does not run the select command.
            ComboMap.SelectionChanged += OnComboMapSelectionChanged;
        }

        /// <summary>
        /// Replaces the selected map.
        /// </summary>
        /// <param name="mapId">
        /// The map id.
        /// </param>
        public void ReplaceSelectedMap(Guid mapId)
        {
            // The handler is detached while the map is set in code, so replacing the map never
            // runs the select command again; it is reattached afterwards.
            ComboMap.SelectionChanged -= OnComboMapSelectionChanged;
            ComboMap.SelectedEntity = mapId;
            ComboMap.SelectionChanged += OnComboMapSelectionChanged;
        }

        /// <summary>
        /// Raises the combo map selection changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnComboMapSelectionChanged(object sender, EventArgs e)
        {
            // The selected item itself, not its id, is passed as the command parameter.
            SelectMapCommand.Execute(ComboMap.SelectedItem);
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        public void Dispose()
        {
            // The selector is set only by Initialize, so Dispose must allow it to be null.
            if (ComboMap != null)
            {
                ComboMap.SelectionChanged -= OnComboMapSelectionChanged;
                ComboMap.Dispose();
            }
        }
    }
}
