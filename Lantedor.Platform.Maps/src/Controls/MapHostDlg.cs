/*
 * A modal popup that shows a map and lets the user pick either an entity on it or the map itself.
 * The result is reported through HasSelectedEntity and SelectedEntity. Initialize must run first:
 * it stores the workspace, the map id and the allowed entity types, hooks the map host's selection
 * event and the active-page event, and zooms onto the highlighted entity. Picking an allowed item,
 * clicking the select-map link, pressing back and a change of active page all end in Close, which
 * settles the final result. Dispose unhooks these handlers and releases the map host.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Workspace;
using Lantedor.Workspace.Monitors;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Lantedor.Platform.Maps.Controls;
using IWorkspace = Lantedor.Workspace.IWorkspace;

/// <summary>
/// Interaction logic for MapHostDlg.xaml
/// </summary>
public partial class MapHostDlg : ModalPopup
{
    #region Dependency properties

    /// <summary>
    /// Defines the AllowMap property
    /// </summary>
    public static readonly DependencyProperty AllowMapProperty = DependencyProperty.Register(nameof(AllowMap), typeof(bool), typeof(MapHostDlg), new PropertyMetadata(false));

    /// <summary>
    /// Defines the MapName property
    /// </summary>
    public static readonly DependencyProperty MapNameProperty = DependencyProperty.Register(nameof(MapName), typeof(string), typeof(MapHostDlg), new PropertyMetadata(null));

    /// <summary>
    /// Defines the CanGoBack property
    /// </summary>
    public static readonly DependencyProperty CanGoBackProperty = DependencyProperty.Register(nameof(CanGoBack), typeof(bool), typeof(MapHostDlg), new PropertyMetadata(false));

    #endregion Dependency properties

    #region Properties
    /// <summary>
    /// Set by Initialize to whether maps themselves are among the selectable entity types.
    /// </summary>
    public bool AllowMap
    {
        get { return (bool)GetValue(AllowMapProperty); }
        set { SetValue(AllowMapProperty, value); }
    }

    /// <summary>
    /// Filled by Initialize from the map entity's name, and left null when no entity is found for
    /// the map id.
    /// </summary>
    public string MapName
    {
        get { return (string)GetValue(MapNameProperty); }
        set { SetValue(MapNameProperty, value); }
    }

    public bool CanGoBack
    {
        get { return (bool)GetValue(CanGoBackProperty); }
        set { SetValue(CanGoBackProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [entity selected].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [entity selected]; otherwise, <c>false</c>.
    /// </value>
    public bool HasSelectedEntity { get; set; }

    /// <summary>
    /// Gets information about the selected entity
    /// </summary>
    public Guid SelectedEntity { get; private set; }

    #endregion

    #region Member variables

    /// <summary>
    /// Filter that a selected map item's entity type must pass before it counts as a pick.
    /// </summary>
    IEntityTypeCollection m_selectableEntityTypes;
    IWorkspace m_workspace;
    Guid m_mapId;

    #endregion

    #region Construction

    public MapHostDlg()
    {
        InitializeComponent();
    }

    #endregion

    #region Public Methods

    public void Initialize(IWorkspace workspace, Guid mapId, Guid highlighted, IEntityTypeCollection selectableEntityTypes, bool isBackVisible = false)
    {
        base.Initialize(workspace);
        m_workspace = workspace;
        // Any change of active page closes the popup, and Dispose removes this handler.
        m_workspace.ActiveMonitor.ActivePageChanged += OnActivePageChanged;
        m_mapId = mapId;
        m_selectableEntityTypes = selectableEntityTypes;
        // SelectedEntity starts as the highlighted id, so Close clears it back to Guid.Empty
        // unless a real pick is made.
        SelectedEntity = highlighted;
        CanGoBack = isBackVisible;

        var context = new RequestedEntityContext(SelectedEntity);
        m_mapHost.Initialize(m_workspace);
        // Removing the handler before adding it keeps a single subscription when Initialize runs
        // more than once.
        m_mapHost.SelectionChanged -= OnMapHostSelectionChanged;
        m_mapHost.SelectionChanged += OnMapHostSelectionChanged;
        m_mapHost.RequestedEntity = context;
        AllowMap = selectableEntityTypes.Contains(EntityType.Map);
        var entity = workspace.Proxy.EntityManager.GetEntity<IBOEntity>(mapId);
        if (entity != null)
        {
            MapName = entity.Name;
        }

        m_mapHost.MapId = m_mapId;
        m_mapHost.IsLocateMeMode = true;
        m_mapHost.ZoomOnEntity(context);
    }

    /// <summary>
    /// Ignores selections made while the host is querying. Otherwise the first selected id wins if
    /// its view is an EntityMapItem whose entity exists and has a selectable type. For a selection
    /// [a, b] where a's view is not an EntityMapItem and b's type is allowed, b is picked and the
    /// popup closes.
    /// </summary>
    private void OnMapHostSelectionChanged(object sender, GuidsEventArgs eventArgs)
    {
        if (m_mapHost.IsQuerying)
        {
            return;
        }
        List<Guid> selectedGuids = eventArgs.SelectedGuids;
        if (selectedGuids != null)
        {
            foreach (Guid id in selectedGuids)
            {
                if (m_mapHost.GetView(id) is EntityMapItem itemView &&
                    m_workspace.Proxy.EntityManager.GetEntity<IBOEntity>(itemView.EntityId) is IBOEntity entity &&
                    m_selectableEntityTypes != null &&
                    m_selectableEntityTypes.Contains(entity.Type))
                {
                    HasSelectedEntity = true;
                    SelectedEntity = itemView.EntityId;
                    Close();
                    return;
                }
            }
        }
    }

    public override void Close()
    {
        // Without a pick, SelectedEntity still holds the highlighted id from Initialize, so it is
        // cleared here.
        if (!HasSelectedEntity)
            SelectedEntity = Guid.Empty;
        if (m_mapHost != null)
        {
            m_mapHost.ClearSelection();
            // HasSelectedEntity is recomputed from the id, so a pick of Guid.Empty, such as a link
            // click when the map id is empty, reports no selection.
            HasSelectedEntity = SelectedEntity != Guid.Empty;
        }
        base.Close();
    }

    #endregion

    #region Events handlers

    private void OnActivePageChanged(object sender, ActivePageChangedEventArgs e)
    {
        Close();
    }

    private void OnHyperlinkSelectMapClick(object sender, RoutedEventArgs e)
    {
        // Picks the map itself rather than an item on it, then closes the popup and marks the
        // click handled.
        HasSelectedEntity = true;
        SelectedEntity = m_mapId;
        Close();
        e.Handled = true;
    }

    private void OnBackButtonClick(object sender, RoutedEventArgs e)
    {
        // Close runs first and may leave HasSelectedEntity true. The reset below it makes going back
        // report that nothing was picked.
        Close();
        HasSelectedEntity = false;
        e.Handled = true;
    }

    #endregion

    #region IDispose implementation

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (m_workspace != null)
            {
                m_workspace.ActiveMonitor.ActivePageChanged -= OnActivePageChanged;
            }

            if (m_mapHost != null)
            {
                m_mapHost.SelectionChanged -= OnMapHostSelectionChanged;
                m_mapHost.Dispose();
                // Nulling the map host makes a later Close skip clearing the selection and
                // recomputing HasSelectedEntity.
                m_mapHost = null;
            }

            if (m_hlkSelectMap != null)
            {
                m_hlkSelectMap.Click -= OnHyperlinkSelectMapClick;
                m_hlkSelectMap = null;
            }
        }
        base.Dispose(disposing);
     }

    #endregion
}
