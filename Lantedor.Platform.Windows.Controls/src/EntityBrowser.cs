using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Windows.Data.Converters;
using System.Windows.Data;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls;

#pragma warning disable CS1591

/// <summary>
/// Converter used to evaluated if an entity is a map and if the search criteria has the map entity type checked
/// </summary>
[ValueConversion(typeof(EntityType), typeof(Visibility))]
internal sealed class IsMapToVisibilityConverter : IValueConverter
{
    /// <summary>
    /// Stays null until Initialize is called. Convert reads it for any BrowserItem, so Initialize
    /// must run before the first binding evaluates.
    /// </summary>
    private EntityBrowser m_browser;

    public void Initialize(EntityBrowser browser)
    {
        m_browser = browser;
    }

    /// <summary>
    /// Converts a Map or Area with a map to a Visibility property.
    /// </summary>
    /// <returns>Visibility.Visible if the IBOMap or IBOArea is a map and the browser searches for maps; otherwise, returns Visibility.Collapsed.</returns>
    /// <param name="value">A BrowserItem value.</param>
    /// <param name="parameter">Not used.</param>
    /// <param name="targetType">Not used.</param>
    /// <param name="culture">Not used.</param>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        Visibility result = Visibility.Collapsed;

        if (value is BrowserItem browserItem)
        {
            EntityType t = browserItem.Type;
            var doesSearchMaps =
                m_browser.SelectableEntityTypes.Contains(EntityType.TileMap);

            var featureAvailabilityManager = Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.Instance;
            // The map button is offered only when this feature is available. The check runs on
            // every conversion, so a change in availability is picked up on the next binding
            // update.
            var isFeatureVisibilityEnabled = featureAvailabilityManager.IsAvailable(new[] { "68D558A3-0B14-489B-BCBD-18AE2109E344" });
            var hasValidEntityGuid = false;

            Guid mapEntityGuid = Guid.Empty;
            if (t == EntityType.Area)
            {
                IBOArea bOArea = browserItem.Entity as IBOArea;
                if (bOArea != null)
                {
                    // The area is cast straight to IBOSupportMaps with no type test, so an area
                    // entity that does not implement it throws InvalidCastException here.
                    mapEntityGuid = ((IBOSupportMaps)bOArea).Map;
                }
            }
            else if (t == EntityType.Map)
            {
                IBOMap bOMap = browserItem.Entity as IBOMap;
                if (bOMap != null)
                {
                    mapEntityGuid = bOMap.EntityGuid;
                }
            }

            // Only Area and Map items can end up with a non-empty guid. For example, an Area whose
            // Map is Guid.Empty, or any other entity type, stays Collapsed.
            hasValidEntityGuid = mapEntityGuid != Guid.Empty;
            // All five conditions must hold together: feature available, browser hosted in a
            // combo, TileMap is selectable, the item has a map guid, and CanShowMap.
            if (isFeatureVisibilityEnabled && m_browser.IsInsideCombo && doesSearchMaps && hasValidEntityGuid && m_browser.CanShowMap)
            {
                result = Visibility.Visible;
            }
        }

        return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // One-way converter; binding it TwoWay throws as soon as the target is written back.
        throw new NotSupportedException();
    }
}

/// <summary>
/// A EntityBrowser multi value converter that converts <see cref="int"/> values into <see cref="Visibility"/> values.
/// </summary>
public sealed class LogicalIdToVisibilityConverter : OneWayMultiValueConverter
{
    /// <summary>
    /// Method called when a value must be converted to a specific value.
    /// </summary>
    /// <param name="values">Array of values to be converted</param>
    /// <param name="targetType">Target type</param>
    /// <param name="parameter">Conversion parameter</param>
    /// <param name="culture">Conversion culture</param>
    /// <returns>Visibility for the element</returns>
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        var result = Visibility.Collapsed;
        // -1 is the value used when no id is found. It fails the logicalId > 0 test, so the result
        // stays Collapsed.
        var logicalId = -1;
        // A null array gives Collapsed. An empty array is not guarded and would throw on
        // values[0].
        if (values == null)
        {
            return result;
        }

        // A numeric string in values[0] is parsed. It only affects the result when exactly two
        // values are bound, because the visibility decision happens inside the Length == 2 branch.
        if (values[0] is string stringValue && Int32.TryParse(stringValue, out var intvalue))
        {
            logicalId = intvalue;
        }


        if (values.Length == 2)
        {
            // A boxed int in values[0] overrides the parsed string. Any other type keeps the
            // string result or -1.
            if (values[0] is int)
            {
                logicalId = (int)values[0];
            }

            if (values[1] is bool)
            {
                bool isChecked = (bool)values[1];
                // Zero and negative ids count as no logical id. For example, (5, true) gives
                // Visible, while (0, true) or (5, false) give Collapsed.
                if (logicalId > 0 && isChecked)
                {
                    result = Visibility.Visible;
                }
            }
        }

        return result;
    }
}

/// <summary>
/// Converter used to convert from ShowOnlyCheckedEntities, the view type and the value of Visible to
/// valid Visiblity value.
/// </summary>
internal sealed class ShowOnlyCheckedEntitiesToVisibilityConverter : OneWayMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Until all three bindings resolve, the element stays hidden rather than failing on the
        // casts below. Null values are not caught here, and a null cast to bool would throw.
        if (values.Length != 3 ||
            values[0] == DependencyProperty.UnsetValue ||
            values[1] == DependencyProperty.UnsetValue ||
            values[2] == DependencyProperty.UnsetValue)
        {
            return Visibility.Collapsed;
        }

        var showOnlyCheckedEntities = (bool)values[0];
        var isCheckable = (bool)values[1];
        var viewType = (Type)values[2];

        // An access-rights view, or a subclass of one, is treated as checkable even when
        // IsCheckable is false.
        isCheckable = isCheckable || IsSameOrSubclass(typeof(EntityBrowserAccessRightsView), viewType);

        // Only flat, virtual and access-rights views, including their subclasses, can show the
        // checked-only filter. Any other view type gives Collapsed.
        bool viewTypeCheck = IsSameOrSubclass(typeof(EntityBrowserFlatView), viewType) || 
            IsSameOrSubclass(typeof(EntityBrowserVirtualView), viewType) ||
            IsSameOrSubclass(typeof(EntityBrowserAccessRightsView), viewType);

        return showOnlyCheckedEntities && isCheckable && viewTypeCheck ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Returns true if the types are equal or potentialBase is a base class of potentialDescendant
    /// </summary>
    /// <param name="potentialBase">Class to be compared to </param>
    /// <param name="potentialDescendant">Subclass that is comparing to base</param>
    /// <returns></returns>
    private static bool IsSameOrSubclass(Type potentialBase, Type potentialDescendant)
    {
        // IsAssignableFrom also returns true when the two types are equal, which is why an exact
        // match counts. A null on either side gives false.
        return potentialBase != null && potentialDescendant != null && potentialBase.IsAssignableFrom(potentialDescendant);
    }
}

#pragma warning restore CS1591
/// <summary>
/// Define a EntityBrowser abstract class.
/// </summary>
public abstract class EntityBrowserBase : UserControl, IDisposable
{
    /// <summary>
    /// Delay between each refresh
    /// </summary>
    public static TimeSpan EntityBrowserDelayTimer = TimeSpan.FromMilliseconds(250);

    /// <summary>
    /// Identifies the <see cref="AutoCheckChildren"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AutoCheckChildrenProperty =
        DependencyProperty.Register(nameof(AutoCheckChildren), typeof(bool), typeof(EntityBrowserBase),
            new PropertyMetadata(true, OnPropertyAutoCheckChildrenChanged));

    /// <summary>
    /// Identifies the <see cref="AutoCheckParent"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AutoCheckParentProperty =
        DependencyProperty.Register(nameof(AutoCheckParent), typeof(bool), typeof(EntityBrowserBase),
            new PropertyMetadata(true, OnPropertyAutoCheckParentChanged, OnPropertyAutoCheckParentCoerceValue));

    /// <summary>
    /// Identifies the <see cref="IsCheckable"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsCheckableProperty =
        DependencyProperty.Register(nameof(IsCheckable), typeof(bool), typeof(EntityBrowserBase), new PropertyMetadata(true));

    /// <summary>
    /// Identifies the <see cref="IsQuerying"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsQueryingProperty =
        DependencyProperty.Register(nameof(IsQuerying), typeof(bool), typeof(EntityBrowserBase));

    /// <summary>
    /// Identifies the <see cref="HasCheckedItems"/> dependency property.
    /// </summary>
    private static readonly DependencyPropertyKey HasCheckedItemsPropertyKey =
        DependencyProperty.RegisterReadOnly("HasCheckedItems", typeof(bool), typeof(EntityBrowserBase),
            new PropertyMetadata(default(bool)));

    /// <summary>
    /// Identifies the <see cref="DisplayCheckOnPartialState"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DisplayCheckOnPartialStateProperty =
        DependencyProperty.Register(nameof(DisplayCheckOnPartialState), typeof(bool), typeof(EntityBrowserBase),
            new PropertyMetadata(false));

    /// <summary>
    /// Identifies the <see cref="ShowOnlyCheckedEntities"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowOnlyCheckedEntitiesProperty =
            DependencyProperty.Register(nameof(ShowOnlyCheckedEntities), typeof(bool), typeof(EntityBrowserBase),
            new PropertyMetadata(false, OnPropertyShowOnlyCheckedEntitiesChanged, OnPropertyShowOnlyCheckedEntitiesCoerceValue));

    /// <summary>
    /// The concrete entity browser presenter.
    /// </summary>
    protected EntityBrowserPresenter m_presenter = new EntityBrowserPresenter();

    /// <summary>
    /// The collection of checked items.
    /// </summary>
    protected readonly ReadOnlyObservableCollection<Guid> m_colCheckedItems;

    #region Abstract properties
    /// <summary>
    /// Gets the selected items in the tree split by type.
    /// </summary>
    public abstract IList<BrowserItem> SelectedEntityItems { get; }

    /// <summary>
    /// Gets or sets the type of the view used by the browser.
    /// </summary>
    public abstract Type ViewType { get; set; }
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether the browser should automatically check child
    /// entity when its parent is checked.
    /// </summary>
    public bool AutoCheckChildren
    {
        get { return (bool)GetValue(AutoCheckChildrenProperty); }
        set { SetValue(AutoCheckChildrenProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the browser should automatically check the parent
    /// when a child entity is checked.
    /// </summary>
    public bool AutoCheckParent
    {
        get { return (bool)GetValue(AutoCheckParentProperty); }
        set { SetValue(AutoCheckParentProperty, value); }
    }

    /// <summary>
    /// Gets the collection of checked entity guids.
    /// </summary>
    public ReadOnlyObservableCollection<Guid> CheckedItems
    {
        get
        {
            return m_colCheckedItems;
        }
    }

    /// <summary>
    /// Gets the entities left out under checked parents (a read-only view of the presenter's collection).
    /// </summary>
    public ReadOnlyObservableCollection<Guid> ExcludedCheckedItems => new ReadOnlyObservableCollection<Guid>(m_presenter.ExcludedCheckedItems);

    /// <summary>
    /// Gets the number of entities the browser shows.
    /// </summary>
    public int EntityCount => m_presenter.ItemsCount;

    /// <summary>
    /// Gets whether checked items stand for their descendants too (the view is hierarchical), so a query must expand them.
    /// </summary>
    public bool RequiresExpansion => m_presenter.Provider?.IsHierarchical == true;

    /// <summary>
    /// Identifies the <see cref="IsDragAllowed"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsDragAllowedProperty =
        DependencyProperty.Register(nameof(IsDragAllowed), typeof(bool), typeof(EntityBrowserBase), new PropertyMetadata(false));

    /// <summary>
    /// Gets or sets whether entities can be dragged out of the browser.
    /// </summary>
    public bool IsDragAllowed
    {
        get { return (bool)GetValue(IsDragAllowedProperty); }
        set { SetValue(IsDragAllowedProperty, value); }
    }

    /// <summary>
    /// Gets a value indicating whether there are any checked entities in the presenter.
    /// </summary>
    public bool HasCheckedItems
    {
        get
        {
            return (bool)GetValue(HasCheckedItemsPropertyKey.DependencyProperty);
        }
        protected set
        {
            SetValue(HasCheckedItemsPropertyKey, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the browser should display check on parent having its
    /// all child checked, but not checked itself (Partial state).
    /// </summary>
    public bool DisplayCheckOnPartialState
    {
        get
        {
            return (bool)GetValue(DisplayCheckOnPartialStateProperty);
        }
        set
        {
            SetValue(DisplayCheckOnPartialStateProperty, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the browser entities can be checked.
    /// </summary>
    public bool IsCheckable
    {
        get
        {
            return (bool)GetValue(IsCheckableProperty);
        }
        set
        {
            SetValue(IsCheckableProperty, value);
        }
    }

    /// <summary>
    /// Gets a value indicating whether the browser is running a query.
    /// </summary>
    public bool IsQuerying
    {
        get
        {
            return (bool)GetValue(IsQueryingProperty);
        }
        protected set
        {
            SetValue(IsQueryingProperty, value);
        }
    }

    /// <summary>
    /// Gets the concrete entity browser presenter
    /// </summary>
    public EntityBrowserPresenter Presenter
    {
        get
        {
            return m_presenter;
        }
    }

    /// <summary>
    /// The provider being used.
    /// </summary>
    public EntityBrowserProvider Provider => Presenter?.Provider;

    /// <summary>
    /// Datastore proxy to use.
    /// </summary>
    protected IDatastoreProxy Proxy { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the browser should display only checked entities.
    /// </summary>
    public bool ShowOnlyCheckedEntities
    {
        get
        {
            return (bool)GetValue(ShowOnlyCheckedEntitiesProperty);
        }
        set
        {
            SetValue(ShowOnlyCheckedEntitiesProperty, value);
        }
    }

    /// <summary>
    /// Gets the workspace for the control.
    /// </summary>
    public Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; protected set; }

    /// <summary>
    /// Event that fires when the checked items collection is recomputed.
    /// </summary>
    public event EventHandler CheckedItemsChanged;

    /// <summary>
    /// Raised whenever a UI CheckBox is clicked on the EntityBrowser.
    /// </summary>
    public event EventHandler CheckboxClicked;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="EntityBrowserBase"/> class.
    /// </summary>
    protected EntityBrowserBase()
    {
        // A read-only wrapper over the presenter's live collection. Consumers see changes made to
        // it but cannot modify it themselves.
        m_colCheckedItems = new ReadOnlyObservableCollection<Guid>(m_presenter.CheckedItems);
        // Subscribing here ties the presenter's events to this control until Dispose is called.
        SubscribePresenter();
    }
    #endregion

    #region Event handlers

    /// <summary>
    /// Called when this instance is disposed.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Called when this instance is disposed.
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
        // Unsubscribing stops the presenter's collections and query events from keeping this
        // control alive through handlers.
        if (m_presenter != null)
        {
            UnsubscribePresenter();
        }
    }

    /// <summary>
    /// Called when the presenter has completed a query.
    /// </summary>
    /// <param name="sender">The concrete presenter.</param>
    /// <param name="e">The arguments.</param>
    protected virtual void OnPresenterQueryCompleted(object sender, EventArgs e)
    {
        IsQuerying = false;
    }

    /// <summary>
    /// Called when the presenter has launched a query.
    /// </summary>
    /// <param name="sender">The concrete presenter.</param>
    /// <param name="e">The arguments.</param>
    protected virtual void OnPresenterQueryLaunched(object sender, EventArgs e)
    {
        IsQuerying = true;
    }

    /// <summary>
    /// Called when AutoCheckChildren dependency property changes.
    /// </summary>
    /// <param name="sender">The concrete presenter.</param>
    /// <param name="e">The arguments.</param>
    private static void OnPropertyAutoCheckChildrenChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        var browser = sender as EntityBrowserBase;
        browser?.OnAutoCheckChildrenChanged();
    }

    /// <summary>
    /// Called when AutoCheckParent dependency property changes.
    /// </summary>
    /// <param name="sender">The concrete presenter.</param>
    /// <param name="e">The arguments.</param>
    private static void OnPropertyAutoCheckParentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        var browser = sender as EntityBrowserBase;
        browser?.OnAutoCheckParentChanged();
    }

    /// <summary>
    ///  Called when the value of the ShowOnlyCheckedEntities DependencyProperty has changed. 
    ///  The value of this property can be checked programatically.
    /// </summary>
    /// <param name="sender">Object on which the property changed callback was fired.</param>
    /// <param name="e">DependencyPropertyChangedEventArgs with the value of the actual DP this callback corresponds to.</param>
    private static void OnPropertyShowOnlyCheckedEntitiesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is EntityBrowserBase browser)
        {
            browser.OnShowOnlyCheckedEntitiesChanged();
        }
    }

    /// <summary>
    /// Called when the value of the ShowOnlyCheckedEntities DependencyProperty is about to be coerced. 
    /// The value to be set to this property can still change/be controll
    /// </summary>
    /// <param name="d">Object on which the property changed callback was fired.</param>
    /// <param name="baseValue">The potential value of this property.</param>
    /// <returns>The value this property should be set to.</returns>
    private static object OnPropertyShowOnlyCheckedEntitiesCoerceValue(DependencyObject d, object baseValue)
    {
        if (d is EntityBrowserBase browser && baseValue is bool newValue)
        {
            return browser.OnShowOnlyCheckedEntitiesCoerceValue(newValue);
        }

        return baseValue;
    }

    /// <summary>
    ///  Coerce the value of <see cref="AutoCheckParent"/> when the value of <see cref="AutoCheckChildren"/> is changed.
    /// </summary>
    private static object OnPropertyAutoCheckParentCoerceValue(DependencyObject d, object baseValue)
    {
        if (d is EntityBrowserBase browser && baseValue is bool newValue)
        {
            return browser.OnAutoCheckParentCoerceValue(newValue);
        }

        return baseValue;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Called when AutoCheckChildren dependency property changes.
    /// </summary>
    protected void OnAutoCheckChildrenChanged()
    {
        m_presenter.AutoCheckChildren = AutoCheckChildren;
        // AutoCheckParent depends on AutoCheckChildren, so it is re-coerced here. Turning children
        // off forces the parent option off; turning children back on restores the locally set
        // value.
        CoerceValue(AutoCheckParentProperty);
    }

    /// <summary>
    /// Called when AutoCheckParent dependency property changes.
    /// </summary>
    protected void OnAutoCheckParentChanged()
    {
        m_presenter.AutoCheckParent = AutoCheckParent;
    }

    /// <summary>
    /// Called when a checkbox is clicked.
    /// </summary>
    /// <param name="sender">The checkbox.</param>
    /// <param name="e">The event arguments.</param>
    protected void OnCheckboxClicked(object sender, RoutedEventArgs e)
    {
        if (CheckboxClicked != null)
        {
            CheckboxClicked.Invoke(this, EventArgs.Empty);
        }

        CheckBox checkbox = sender as CheckBox;
        if (checkbox != null)
        {
            if (checkbox.IsChecked.HasValue)
            {
                // A click on a checkbox whose item is not part of the selection is ignored here.
                // The click is then left unhandled and the item's own binding applies.
                if (!SelectedEntityItems.Any(data => data == (checkbox.DataContext as BrowserItem)))
                {
                    return;
                }

                // Clicking one checkbox inside a multi-selection gives every selected item that
                // same state. e.Handled is set only when the loop has at least one item.
                bool isChecked = checkbox.IsChecked.Value;
                foreach (var item in SelectedEntityItems)
                {
                    e.Handled = true;
                    
                    item.IsChecked = isChecked;
                }
            }
        }
    }

    /// <summary>
    /// Called when checkbox checked items collection is changed.
    /// </summary>
    protected virtual void OnCheckedItemsChanged()
    {
        if (CheckedItemsChanged != null)
        {
            CheckedItemsChanged.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Called when the checked items or excluded checked items ObservableCollection has changed
    /// in the Presenter.
    /// </summary>
    /// <param name="sender">The (Excluded)CheckedItems which changed</param>
    /// <param name="e">Additional information about what and how the collection changed.</param>
    protected virtual void OnCheckedItemsCollectionChanged(object sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Runs for both CheckedItems and ExcludedCheckedItems changes, but the flag reflects only
        // the count of CheckedItems.
        HasCheckedItems = m_colCheckedItems != null && m_colCheckedItems.Count > 0;

        // Fire an event whenever the checked items collection is recomputed.
        if (!(m_presenter.IsRefreshing || m_presenter.IsCheckingInternal))
        {
            OnCheckedItemsChanged();
        }
    }

    /// <summary>
    /// Called when ShowOnlyCheckedEntities changed. Pass the new value to the presenter.
    /// </summary>
    protected virtual void OnShowOnlyCheckedEntitiesChanged()
    {
        if (Presenter != null)
        {
            Presenter.ShowOnlyCheckedEntities = ShowOnlyCheckedEntities;
        }
    }

    /// <summary>
    /// Called when ShowOnlyCheckedEntities is coerced.
    /// </summary>
    /// <param name="newValue">The proposed value in ShowOnlyCheckedEntities</param>
    /// <returns>The coerced value.</returns>
    protected virtual bool OnShowOnlyCheckedEntitiesCoerceValue(bool newValue)
    {
        // Default is no coercion. Derived browsers can override this to veto or force the value.
        return newValue;
    }

    /// <summary>
    ///  Coerce the value of <see cref="AutoCheckParent"/> when the value of <see cref="AutoCheckChildren"/> is changed.
    /// </summary>
    /// <param name="newValue">New value.</param>
    private bool OnAutoCheckParentCoerceValue(bool newValue)
    {
        // Example: AutoCheckChildren false and a requested true gives false. Parent auto-checking
        // is only active when child auto-checking is active.
        return newValue && AutoCheckChildren;
    }

    /// <summary>
    /// Subscribe checked presenter events.
    /// </summary>
    private void SubscribePresenter()
    {
        if (m_presenter is not null)
        {
            m_presenter.CheckedItems.CollectionChanged += OnCheckedItemsCollectionChanged;
            m_presenter.ExcludedCheckedItems.CollectionChanged += OnCheckedItemsCollectionChanged;
            m_presenter.QueryLaunched += OnPresenterQueryLaunched;
            m_presenter.QueryCompleted += OnPresenterQueryCompleted;
        }
    }

    /// <summary>
    /// Unsubscribe checked presenter events.
    /// </summary>
    private void UnsubscribePresenter()
    {
        if (m_presenter != null)
        {
            m_presenter.CheckedItems.CollectionChanged -= OnCheckedItemsCollectionChanged;
            m_presenter.ExcludedCheckedItems.CollectionChanged -= OnCheckedItemsCollectionChanged;
            m_presenter.QueryLaunched -= OnPresenterQueryLaunched;
            m_presenter.QueryCompleted -= OnPresenterQueryCompleted;
        }
    }
    #endregion
}
#pragma warning restore CS1591
