/*
 * Shows entity types as checkable items and turns the ticked set into the filter's Value. Items
 * are built from a selectable-types collection, or from a default list drawn from the EntityType
 * enum when that collection is empty; an item is kept only if its feature is available and, for a
 * custom type, if it is supported for reporting. Each item's PropertyChanged is hooked as it
 * enters the list, so every tick or untick calls RefreshValue and rebuilds Value. Value is either
 * a bare IEntityTypeCollectionData or, after SetParameters received an EntityTypeFilterConfig
 * subtype, an EntityTypeCriteria wrapping one, and InitializeValue, RefreshValue, UpdateWarnings
 * and ValidateState branch on that form.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for EntityTypeFilter.xaml
    /// </summary>
    public partial class EntityTypeFilter : FilterBase
    {
        #region Fields

        /// <summary>
        /// Backing list of items. Every item added is subscribed to OnItemIsSelectedChanged through
        /// the CollectionChanged handler, and ClearItems and Dispose remove those subscriptions.
        /// </summary>
        private readonly ObservableCollection<EntityTypeDataFilterItem> m_items = new ObservableCollection<EntityTypeDataFilterItem>();
        /// <summary>
        /// Types offered by the filter. An empty collection means RebuildItems falls back to the
        /// default list.
        /// </summary>
        private IEntityTypeCollectionData m_allSelectableTypes = new EntityTypeCollectionData();
        /// <summary>
        /// Set by SetParameters when a config type is passed. It makes Value an EntityTypeCriteria
        /// instead of a bare collection.
        /// </summary>
        private bool m_reportFilter;
        /// <summary>
        /// Only the three-argument constructor sets this. RebuildItems applies it after every
        /// rebuild.
        /// </summary>
        private bool m_selectAllByDefault;
        /// <summary>
        /// Sorted and filtered view over m_items. The search box changes only its Filter, so hidden
        /// items keep their ticks and are still changed by check all and check none.
        /// </summary>
        private ListCollectionView m_view;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Underlying items which will fill the list. Change this to set a custom order.
        /// </summary>
        public ListCollectionView Items => (ListCollectionView)this.m_lvEnums.ItemsSource;

        /// <summary>
        /// Should the filter show the check all/check none buttons.
        /// </summary>
        public bool ShouldShowCheckAllOrNoneButtons { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeFilter" /> class.
        /// </summary>
        public EntityTypeFilter() : this(true, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeFilter" /> class.
        /// </summary>
        /// <param name="shouldSortEntityTypesByName">If set to true, should sort entity types by name.</param>
        /// <param name="shouldShowCheckAllOrNoneButtons">Should the filter show the check all/check none buttons.</param>
        public EntityTypeFilter(bool shouldSortEntityTypesByName, bool shouldShowCheckAllOrNoneButtons)
        {
            ShouldShowCheckAllOrNoneButtons = shouldShowCheckAllOrNoneButtons;
            InitializeComponent();
            // The list shows the view rather than m_items, so sorting and searching never reorder
            // or remove the underlying items.
            m_view = new ListCollectionView(m_items);
            if (shouldSortEntityTypesByName)
            {
                m_view.SortDescriptions.Add(new System.ComponentModel.SortDescription(nameof(EntityTypeDataFilterItem.Name), System.ComponentModel.ListSortDirection.Ascending));
            }
            m_lvEnums.ItemsSource = m_view;
            // Hooked after the view is in place. Only items added from now on get their
            // PropertyChanged subscription.
            m_items.CollectionChanged += OnCollectionItems_CollectionChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeFilter" /> class.
        /// </summary>
        /// <param name="selectAllByDefault">If set to true, every offered type starts ticked.</param>
        /// <param name="supportsSearch">If set to true, a box narrows the offered types by name.</param>
        /// <param name="shouldSortEntityTypesByName">If set to true, should sort entity types by name.</param>
        public EntityTypeFilter(bool selectAllByDefault, bool supportsSearch, bool shouldSortEntityTypesByName = true)
            : this(shouldSortEntityTypesByName, true)
        {
            m_selectAllByDefault = selectAllByDefault;
            m_search.Visibility = supportsSearch ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion Constructors

        #region Methods

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Detaches every item so the items hold no reference back to this control after
                // disposal.
                m_items.CollectionChanged -= OnCollectionItems_CollectionChanged;
                foreach (EntityTypeDataFilterItem item in m_items)
                {
                    item.PropertyChanged -= OnItemIsSelectedChanged;
                }
            }
        }

        /// <inheritdoc />
        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            // The summary is recomputed from the ticked items, not from Value itself.
            UpdateSummary();
        }

        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            string text = m_search.Text;
            // Empty text removes the filter and shows all items. Otherwise the match is a
            // case-insensitive substring, so "cam" keeps an item named "Camera". An item whose
            // Name is null is hidden, because the lifted comparison null >= 0 is false.
            m_view.Filter = string.IsNullOrEmpty(text)
                ? null
                : item => ((EntityTypeDataFilterItem)item).Name?.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Handles the Click event of the ButtonCheckAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnButtonCheckAllClick(object sender, RoutedEventArgs e)
        {
            // Each IsChecked change reaches OnItemIsSelectedChanged, so Value may be rebuilt once
            // per item rather than once for the whole click.
            foreach (EntityTypeDataFilterItem typeFilter in m_items)
            {
                typeFilter.IsChecked = true;
            }
        }

        /// <summary>
        /// Handles the Click event of the ButtonCheckNone control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnButtonCheckNoneClick(object sender, RoutedEventArgs e)
        {
            foreach (EntityTypeDataFilterItem typeFilter in m_items)
            {
                typeFilter.IsChecked = false;
            }
        }

        private void OnCollectionItems_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Add always carries NewItems, so the null-forgiving operator holds here.
                    foreach (EntityTypeDataFilterItem newTypeFilter in e.NewItems!)
                    {
                        newTypeFilter.PropertyChanged += OnItemIsSelectedChanged;
                    }
                    // Jumps to the shared empty branch after subscribing the new items.
                    goto case NotifyCollectionChangedAction.Replace;

                case NotifyCollectionChangedAction.Remove:
                    foreach (EntityTypeDataFilterItem oldTypeFilter in e.OldItems!)
                    {
                        oldTypeFilter.PropertyChanged -= OnItemIsSelectedChanged;
                    }
                    goto case NotifyCollectionChangedAction.Replace;

                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                // Replace, Move and Reset change no subscriptions here. ClearItems detaches the
                // handlers itself before it calls Clear, which raises Reset.
                case NotifyCollectionChangedAction.Reset:
                    break;
            }
        }

        private void OnItemIsSelectedChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsChecked changes rebuild Value. Other notifications, such as a name update,
            // are ignored.
            if (e.PropertyName == nameof(EntityTypeDataFilterItem.IsChecked))
            {
                RefreshValue();
            }
        }

        /// <summary>
        /// Reset the filter.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Passing null makes Includes return false for every item, so all items are unticked,
            // each untick firing RefreshValue. Value is then forced to null.
            SetSelectedItems(null!);
            Value = null!;
        }

        /// <summary>
        /// Determines which entity types are allowed to be selected in this filter
        /// </summary>
        /// <param name="entityTypes"></param>
        public void SetSelectableTypes(IEntityTypeCollectionData entityTypes)
        {
            // A null argument becomes an empty collection, which RebuildItems reads as a request
            // for the default list.
            m_allSelectableTypes = entityTypes ?? new EntityTypeCollectionData();
            RebuildItems();
        }

        private void ClearItems()
        {
            foreach (EntityTypeDataFilterItem item in m_items)
            {
                item.PropertyChanged -= OnItemIsSelectedChanged;
            }
            // Handlers are removed before Clear, because the Reset raised by Clear carries no old
            // items to detach.
            m_items.Clear();
        }

        private static IEntityTypeCollectionData EnumerateDefaultSelectableFilterItems(IWorkspace workspace)
        {
            EntityTypeCollectionData types = new();

            // These two types are skipped in the loop. Unit is added back below with an explicit
            // subtype list.
            EntityType[] typesExcludedFromDefaultList = new[] { EntityType.Undefined, EntityType.Unit };

            foreach (EntityType type in Enum.GetValues(typeof(EntityType)).OfType<EntityType>().Except(typesExcludedFromDefaultList))
            {
                types.Add(type);
            }

            types.Add(EntityType.Unit, new byte[] { 8 });
            // CustomEntity is added again with the workspace's custom type ids. RebuildItems then
            // expands these into one item per id.
            types.Add(EntityType.CustomEntity, EntityHelper.GetCustomTypes(workspace));

            return types;
        }

        private void RebuildItems()
        {
            // The default list is rebuilt on each call from the current Workspace, never cached.
            IEntityTypeCollectionData typesToEnumerate = (m_allSelectableTypes.Count == 0)
                ? EnumerateDefaultSelectableFilterItems(this.Workspace)
                : m_allSelectableTypes;

            // All items are replaced, so any earlier ticks are lost. Only m_selectAllByDefault
            // restores ticks.
            ClearItems();

            foreach (var type in typesToEnumerate)
            {
                List<byte>? subTypes = typesToEnumerate[type];

                // With custom ids, CustomEntity yields one item per id, carrying the id and no
                // subtypes. Otherwise, a CustomEntity with no ids yields one generic item with
                // Guid.Empty, like any other type with its subtypes.
                if (type == EntityType.CustomEntity && typesToEnumerate.CustomTypes.Count > 0)
                {
                    foreach (Guid customType in typesToEnumerate.CustomTypes)
                    {
                        EntityTypeDataFilterItem? typeFilter = TryBuildItem(type, null, customType);
                        if (typeFilter != null)
                        {
                            m_items.Add(typeFilter);
                        }
                    }
                }
                else
                {
                    EntityTypeDataFilterItem? typeFilter = TryBuildItem(type, subTypes, Guid.Empty);
                    if (typeFilter != null)
                    {
                        m_items.Add(typeFilter);
                    }
                }
            }

            // Ticking here fires RefreshValue for each item, so Value already reflects the full
            // set once the rebuild ends.
            if (m_selectAllByDefault)
            {
                foreach (EntityTypeDataFilterItem item in m_items)
                {
                    item.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Set the parameters for the filter.
        /// </summary>
        /// <param name="objParams">The parameters for the filter.</param>
        /// <exception cref="NotSupportedException">Thrown when unsupported paramer is given.</exception>
        public override void SetParameters(params object[] objParams)
        {
            // Cleared on every call so that a config type passed earlier does not keep the
            // criteria form.
            m_reportFilter = false;
            if(objParams is not null && objParams.Length > 0)
            {
                // When several parameters match, the last one wins.
                IEntityTypeCollectionData? selectableTypes = null;
                foreach (object param in objParams)
                {
                    if (param is IEntityTypeCollectionData entityTypeCollectionData)
                    {
                        selectableTypes = entityTypeCollectionData;
                    }
                    else if (param is Type type)
                    {
                        // A Type that is not a subclass of EntityTypeFilterConfig is ignored, as
                        // is any parameter of another kind.
                        if (type.IsSubclassOf(typeof(EntityTypeFilterConfig)))
                        {
                            m_reportFilter = true;
                            var config = (EntityTypeFilterConfig?)Activator.CreateInstance(type);
                            selectableTypes = config!.EntityTypes; //We assume that only the constructor for the type passed by the user can be non-null
                        }
                    }
                }

                // If no parameter matched, null reaches SetSelectableTypes, which substitutes an
                // empty collection and so the default list.
                SetSelectableTypes(selectableTypes!);
            }

            // With null or empty parameters the items stay as they were. The call throws only when
            // no item exists after it.
            if (m_items.Count == 0)
            {
                throw new NotSupportedException("The specified type is not supported");
            }
        }

        private EntityTypeDataFilterItem? TryBuildItem(EntityType type, List<byte>? subtypes, Guid customType)
        {
            // Types whose feature is unavailable get no item at all, so they can be neither shown
            // nor selected.
            if (!FeatureAvailabilityManager.Instance.IsAvailable(type))
            {
                return null;
            }

            if (type == EntityType.CustomEntity && customType != Guid.Empty)
            {
                // An unknown custom type id falls back to the default descriptor, and that
                // descriptor's capability then decides whether an item is built.
                CustomEntityTypeDescriptor? customEntityTypeDescriptor = Proxy.EntityManager.SystemConfiguration.GetCustomEntityTypeDescriptor(customType) ?? CustomEntityTypeDescriptor.Default;
                if (!customEntityTypeDescriptor.HasCapability(CustomEntityTypeCapabilities.SupportedForReporting))
                {
                    return null;
                }
            }

            EntityTypeDataFilterItem builtItem = new EntityTypeDataFilterItem(type, subtypes, customType);
            // The item is updated with the proxy before it is returned, so it is complete when it
            // joins the list.
            builtItem.Update(Proxy);
            return builtItem;
        }

        /// <inheritdoc />
        protected override void InitializeValue()
        {
            if (m_reportFilter)
            {
                // The selection is read from a copy, because ticking items fires RefreshValue,
                // which sets Value to a new criteria. The original criteria then gets the set the
                // ticked items yield, which drops any types no item offers.
                if (Value != null && Value is EntityTypeCriteria criteria)
                {
                    EntityTypeCriteria initialValue = new EntityTypeCriteria(criteria);
                    SetSelectedItems(initialValue.SelectedEntityTypes);
                    criteria.SelectedEntityTypes = GetSelectedItems();
                }
            }
            else
            {
                // Any Value that is not a collection, null included, unticks every item. An empty
                // collection ticks them all.
                SetSelectedItems(Value as IEntityTypeCollectionData);
            }
            UpdateSummary();
        }

        /// <inheritdoc />
        protected override void RefreshValue()
        {
            base.RefreshValue();

            if (m_reportFilter)
            {
                // A new criteria is built on each refresh rather than changing the current one.
                Value = new EntityTypeCriteria
                {
                    SelectedEntityTypes = GetSelectedItems(),
                };
            }
            else
            {
                Value = GetSelectedItems();
            }
        }

        /// <inheritdoc />
        protected override void UpdateWarnings()
        {
            Warnings.Clear();

            var collection = Value as IList;
            // An applied filter whose Value is an empty list gets a warning.
            if (IsApplied && collection != null && collection.Count == 0)
            {
                Warnings.Add(new Warning(Title, TLanguage.GetString(4221)));
            }

            EntityTypeCriteria? criteria = Value as EntityTypeCriteria;
            // An applied criteria gets a second warning when its ListEntityTypes holds any
            // entries.
            if (IsApplied && criteria != null && criteria.ListEntityTypes.Count > 0)
            {
                Warnings.Add(new Warning(Title, TLanguage.GetString(18274)));
            }
        }

        /// <inheritdoc />
        protected override void ValidateState()
        {
            IEntityTypeCollectionData? entityTypes = Value as IEntityTypeCollectionData;

            if (entityTypes != null)
            {
                // Only a non-empty selection is valid, in either form. Any other Value, null
                // included, falls through to invalid.
                IsStateValid = entityTypes != null && entityTypes.Count > 0;
                return;
            }

            EntityTypeCriteria? entityCriteria = Value as EntityTypeCriteria;

            if (entityCriteria != null)
            {
                IsStateValid = entityCriteria?.SelectedEntityTypes != null && entityCriteria.SelectedEntityTypes.Count > 0;
                return;
            }

            IsStateValid = false;
        }

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        /// <returns></returns>
        private IEntityTypeCollectionData GetSelectedItems()
        {
            return GetSelectedItems(out _);
        }

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        /// <param name="singleSelectionText">The single selection text.</param>
        /// <returns></returns>
        private IEntityTypeCollectionData GetSelectedItems(out string singleSelectionText)
        {
            singleSelectionText = string.Empty;
            EntityTypeCollectionData entityTypes = new EntityTypeCollectionData();
            foreach (EntityTypeDataFilterItem typeFilter in m_items)
            {
                if (typeFilter.IsChecked)
                {
                    // Each ticked item adds its type with its subtypes. A custom item also adds
                    // its id under CustomEntity. singleSelectionText ends as the name of the last
                    // ticked item.
                    entityTypes.Add(typeFilter.Type, typeFilter.Subtypes.ToArray());
                    if (typeFilter.CustomType != Guid.Empty)
                    {
                        entityTypes.Add(EntityType.CustomEntity, typeFilter.CustomType);
                    }
                    singleSelectionText = typeFilter.Name;
                }
            }

            // Count is of ticked items, so two custom items under CustomEntity do not keep a
            // single name.
            if (m_items.Count(item => item.IsChecked) != 1)
            {
                singleSelectionText = string.Empty;
            }

            return entityTypes;
        }

        /// <summary>
        /// Determines whether [is included] [the specified entity types].
        /// </summary>
        /// <param name="entityTypes">The entity types.</param>
        /// <param name="typeFilter">The type filter.</param>
        /// <returns>
        /// <c>true</c> if [is included] [the specified entity types]; otherwise, <c>false</c>.
        /// </returns>
        private bool Includes(IEntityTypeCollectionData? entityTypes, EntityTypeDataFilterItem typeFilter)
        {
            // A null collection includes nothing, while an empty one includes every item, so an
            // empty selection stands for all types.
            if(entityTypes is null)
            {
                return false;
            }

            if (entityTypes.Count == 0)
            {
                return true;
            }

            if (!entityTypes.Contains(typeFilter.Type))
            {
                return false;
            }

            // A custom item with an id needs that exact id. The generic custom item is included
            // only when no custom ids are listed.
            if(typeFilter.Type == EntityType.CustomEntity)
            {
                if(typeFilter.CustomType == Guid.Empty)
                {
                    return entityTypes.CustomTypes.Count == 0;
                }
                return entityTypes.Contains(EntityType.CustomEntity, typeFilter.CustomType);
            }
            // An item with subtypes needs every one of them. For example, with type X listed as
            // {1, 2}, an item for X with {1} is included.
            if (typeFilter.Subtypes.Count > 0)
            {
                foreach (byte subType in typeFilter.Subtypes)
                {
                    if (!entityTypes.Contains(typeFilter.Type, subType))
                    {
                        return false;
                    }
                }
                return true;
            }
            // An item without subtypes matches only when its type lists no subtypes. With X listed
            // as {1, 2}, such an item for X is not included.
            return (entityTypes[typeFilter.Type]?.Count ?? 0) == 0;
        }

        /// <summary>
        /// Sets the selected items.
        /// </summary>
        /// <param name="entityTypes">The entity types.</param>
        private void SetSelectedItems(IEntityTypeCollectionData? entityTypes)
        {
            foreach (EntityTypeDataFilterItem typeFilter in m_items)
            {
                typeFilter.IsChecked = Includes(entityTypes, typeFilter);
            }
        }

        /// <inheritdoc />
        protected override void UpdateSummary()
        {
            string singleSelectionText;
            IEntityTypeCollectionData selectedTypes = GetSelectedItems(out singleSelectionText);

            // An empty selection reads as "All" followed by the lowercased title, matching
            // Includes, where an empty collection ticks every item.
            if (selectedTypes == null || selectedTypes.Count == 0)
            {
                Summary = null!;
                // Short summary should indicate that all the types in the filter is selected
                ShortSummary = TLanguage.GetString(5712 /*All*/) + " " +
                (String.IsNullOrEmpty(Title) ? null : Title.ToLower()); //eg All Event Types, All Entity Types, All Unit Types
                return;
            }

            // Exactly one ticked item shows its own name as the summary.
            if (!string.IsNullOrEmpty(singleSelectionText))
            {
                Summary = singleSelectionText;
                return;
            }

            // The count is of ticked items, not of distinct entity types.
            Summary = string.Format(TLanguage.GetString(1811 /*{0} items*/), m_items.Count(item => item.IsChecked));
        }
        #endregion Methods
    }
}
