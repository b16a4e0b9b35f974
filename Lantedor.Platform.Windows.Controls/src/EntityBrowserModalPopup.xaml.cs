/*
 * Hosts an entity browser in a modal popup and reports whether the user confirmed a selection.
 * Most properties and the three query events pass straight to or from the inner m_entityBrowser,
 * and the popup adds only the confirmation logic. Each selection change recomputes
 * IsSelectionValid. The OK button, or a double-click on a valid selection, closes the popup with
 * IsSelectionConfirmed set. Initialize must run with a workspace before the browser is used, and
 * Dispose detaches every handler before disposing the inner browser.
 */
namespace Lantedor.Platform.Windows.Controls;

using Lantedor.Sentinel.Resources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Windows.Controls;

public partial class EntityBrowserModalPopup : ModalPopup
{
    /// <summary>
    /// The default text is taken from the language resources when the property is registered.
    /// </summary>
    public static readonly DependencyProperty ActionTextProperty =
      DependencyProperty.Register(
        nameof(ActionText),
        typeof(string),
        typeof(EntityBrowserModalPopup),
        new PropertyMetadata(TLanguage.GetString(25)));
    public string ActionText
    {
        get
        {
            return (string)GetValue(ActionTextProperty);
        }

        set
        {
            SetValue(ActionTextProperty, value);
        }
    }
    public bool AllowSynchronizedEntities
    {
        get
        {
            // Reads and writes go straight to the inner browser, so the value is not stored on the
            // popup itself.
            return m_entityBrowser.Browser.AllowSynchronizedEntities;
        }

        set
        {
            m_entityBrowser.Browser.AllowSynchronizedEntities = value;
        }
    }
    public bool CanConfigure
    {
        get
        {
            return m_entityBrowser.Browser.CanConfigure;
        }

        set
        {
            m_entityBrowser.Browser.CanConfigure = value;
        }
    }
    public bool CanSelectEntityType
    {
        get { return m_entityBrowser.CanSelectEntityType; }
        set { m_entityBrowser.CanSelectEntityType = value; }
    }
    public EntityType DefaultEntityType
    {
        get { return m_entityBrowser.DefaultEntityType; }
        set { m_entityBrowser.DefaultEntityType = value; }
    }
    public IEntityTypeCollectionData EntityTypes
    {
        get { return m_entityBrowser.EntityTypes; }
    }
    public List<Guid> ExcludedEntities
    {
        get { return m_entityBrowser.ExcludedEntities; }
    }
    /// <summary>
    /// Set to false by Cancel and to true by OK or a confirming double-click; read it after the
    /// popup closes.
    /// </summary>
    public bool IsSelectionConfirmed { get; private set; }

    /// <summary>
    /// Recomputed on every selection change; it also decides whether a double-click closes the
    /// popup.
    /// </summary>
    public bool IsSelectionValid
    {
        get
        {
            return (bool)GetValue(IsSelectionValidProperty);
        }

        set
        {
            SetValue(IsSelectionValidProperty, value);
        }
    }
    public int MaximumSelectionCount
    {
        get
        {
            return (int)GetValue(MaximumSelectionCountProperty);
        }

        set
        {
            SetValue(MaximumSelectionCountProperty, value);
        }
    }
    public IEntityTypeCollectionData SelectableEntityTypes
    {
        get { return m_entityBrowser.SelectableEntityTypes; }
    }
    public List<Guid> SelectedEntities
    {
        get { return m_entityBrowser.SelectedEntities; }
    }
    public System.Windows.Controls.SelectionMode SelectionMode
    {
        get
        {
            return m_entityBrowser.Browser.SelectionMode;
        }

        set
        {
            m_entityBrowser.Browser.SelectionMode = value;
        }
    }
    public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;
    public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeSearchQueryLaunched;
    public event EventHandler<EntityQueryCompletedEventArgs> FilterSearchResults;
    /// <summary>
    /// Defaults to false, so nothing counts as valid until the first selection change.
    /// </summary>
    public static readonly DependencyProperty IsSelectionValidProperty =
      DependencyProperty.Register(
        nameof(IsSelectionValid),
        typeof(bool),
        typeof(EntityBrowserModalPopup),
        new PropertyMetadata(false));
    /// <summary>
    /// Defaults to int.MaxValue, which leaves only the lower bound of one selected entity in
    /// effect.
    /// </summary>
    public static readonly DependencyProperty MaximumSelectionCountProperty =
      DependencyProperty.Register(
        nameof(MaximumSelectionCount),
        typeof(int),
        typeof(EntityBrowserModalPopup),
        new PropertyMetadata(int.MaxValue));
    private bool m_disposed;
    public EntityBrowserModalPopup()
    {
        InitializeComponent();
        m_entityBrowser.SelectionChanged += OnEntityBrowserSelectionChanged;
        m_entityBrowser.ItemDoubleClick += OnEntityBrowserItemDoubleClick;
        m_entityBrowser.BeforeQueryLaunched += OnEntityBrowserBeforeQueryLaunched;
        m_entityBrowser.BeforeSearchQueryLaunched += OnEntityBrowserBeforeSearchQueryLaunched;
        m_entityBrowser.FilterSearchResults += OnEntityBrowserFilterSearchResults;

        FlowDirection = TLanguage.CultureFlowDirection;
    }
    protected override void Dispose(bool disposing)
    {
        // m_disposed makes repeat calls skip the cleanup, while base.Dispose still runs each time.
        if (!m_disposed && disposing)
        {
            if (m_entityBrowser is not null)
            {
                m_entityBrowser.SelectionChanged -= OnEntityBrowserSelectionChanged;
                m_entityBrowser.ItemDoubleClick -= OnEntityBrowserItemDoubleClick;
                m_entityBrowser.BeforeQueryLaunched -= OnEntityBrowserBeforeQueryLaunched;
                m_entityBrowser.BeforeSearchQueryLaunched -= OnEntityBrowserBeforeSearchQueryLaunched;
                m_entityBrowser.FilterSearchResults -= OnEntityBrowserFilterSearchResults;
                // Handlers are removed before the inner browser is disposed, so events it raises
                // while disposing no longer reach this popup.
                m_entityBrowser.Dispose();
                m_entityBrowser = null;
            }
            m_disposed = true;
        }
        base.Dispose(disposing);
    }
    private void OnButtonCancelClick(object sender, System.Windows.RoutedEventArgs e)
    {
        IsSelectionConfirmed = false;
        Close();
    }
    private void OnButtonOkClick(object sender, System.Windows.RoutedEventArgs e)
    {
        IsSelectionConfirmed = true;
        Close();
    }
    private void OnEntityBrowserBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
    {
        // Forwards with the inner browser as sender, not this popup.
        BeforeQueryLaunched?.Invoke(sender, e);
    }
    private void OnEntityBrowserBeforeSearchQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
    {
        BeforeSearchQueryLaunched?.Invoke(sender, e);
    }
    private void OnEntityBrowserFilterSearchResults(object sender, EntityQueryCompletedEventArgs e)
    {
        FilterSearchResults?.Invoke(sender, e);
    }
    private void OnEntityBrowserItemDoubleClick(object sender, EntityBrowser.ItemDoubleClickEventArgs e)
    {
        // With an invalid selection the event stays unhandled and the popup stays open.
        if (IsSelectionValid)
        {
            e.Handled = true;
            // A double-click while the popup is hidden still closes it, but does not confirm the
            // selection.
            if (IsVisible)
            {
                IsSelectionConfirmed = true;
            }

            Close();
        }
    }
    private void OnEntityBrowserSelectionChanged(object sender, EventArgs e)
    {
        // Example: with MaximumSelectionCount 3, selecting 0 or 4 entities is invalid and
        // selecting 1 to 3 is valid.
        IsSelectionValid = (SelectedEntities.Count > 0) && (SelectedEntities.Count <= MaximumSelectionCount);
    }
    public void Initialize(IWorkspace workspace)
    {
        // The workspace must also implement Lantedor.Workspace.IWorkspace, or this cast throws
        // InvalidCastException before the browser is initialized.
        base.Initialize((Lantedor.Workspace.IWorkspace)workspace);
        m_entityBrowser.Initialize(workspace);
    }
    public void OverrideProvider(EntityType entityType, Type providerType)
    {
        m_entityBrowser.OverrideProvider(entityType, providerType);
    }
}
