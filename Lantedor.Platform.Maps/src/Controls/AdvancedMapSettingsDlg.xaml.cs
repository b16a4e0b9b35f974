/*
 * Edits a map's scale factor in a reusable window. Initialize stores the workspace and map id,
 * then loads the map's current value into the box. Save writes the box back to the map and pushes
 * the change to the datastore. Apply only raises an event, so listeners can read ScaleFactor
 * without saving.
 */
using System;
using System.ComponentModel;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System.Windows;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Interaction logic for AdvancedMapSettingsDlg.xaml
    /// </summary>
    public partial class AdvancedMapSettingsDlg : WorkspaceWindow
    {
        #region Member Variables

        private Guid m_mapId;

        #endregion


        #region Properties

        public double ScaleFactor
        {
            get
            {
                return m_tbScaleFactor.Value;
            }
        }

        #endregion


        #region Events and Delegates

        public event EventHandler Apply;

        #endregion


        #region Methods

        public AdvancedMapSettingsDlg()
        {
            InitializeComponent();
        }

        public void Initialize(IWorkspace workspace, Guid mapId)
        {
            // Base initialization runs before Load, which reads the map through Proxy.
            Initialize(workspace);
            m_mapId = mapId;
            Load();
        }

        private void Load()
        {
            var map = Proxy.EntityManager.GetEntity<IBOMap>(m_mapId);
            // When no map has this id, the box keeps whatever value it already shows.
            if (map != null)
            {
                m_tbScaleFactor.Value = map.ScaleFactor;
            }
        }

        private void Save()
        {
            var map = Proxy.EntityManager.GetEntity<IBOMap>(m_mapId);
            // An unknown id skips the update, yet the Save button still hides the dialog.
            if (map != null)
            {
                map.ScaleFactor = ScaleFactor;
                Proxy.EntityManager.UpdateDS();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close keeps this instance alive so it can be shown again.
            Hide();
            e.Cancel = true;
        }

        private void OnButtonApplyClick(object sender, RoutedEventArgs e)
        {
            if (Apply != null)
            {
                // Nothing is persisted here; handlers read ScaleFactor themselves.
                Apply(this, EventArgs.Empty);
            }
        }

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void OnButtonSaveClick(object sender, RoutedEventArgs e)
        {
            Save();
            Hide();
        }

        #endregion
    }
}
