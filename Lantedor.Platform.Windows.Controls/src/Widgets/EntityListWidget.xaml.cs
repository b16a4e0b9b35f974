/*
 * Wraps the m_entitySelector entity picker as a designer widget that is visible only while a
 * UIElement is selected. Entities exposes the selector's own collection of chosen entity ids. Each
 * SelectedEntititesChanged raised by the selector is passed on as ConfigurationChanged. The
 * Initialize overloads hand the selector its workspace, entity types and excluded entities, then
 * refresh it.
 */
namespace Lantedor.Platform.Windows.Controls.Widgets
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Interaction logic for EntityListWidget.xaml
    /// </summary>
    public partial class EntityListWidget : DesignerWidget
    {
        #region Data members

        IWorkspace m_workspace;

        #endregion

        #region Properties

        /// <summary> The entity that have been selected in the list of entity </summary>
        public ObservableCollection<Guid> Entities
        {
            get
            {
                return m_entitySelector.SelectedEntities;
            }
        }

        /// <summary> The currently selected element </summary>
        public new UIElement SelectedItem
        {
            get
            {
                return base.SelectedItem as UIElement;
            }
            set
            {
                base.SelectedItem = value;
            }
        }

        /// <summary> Whether or not selected entities should be excluded </summary>
        public bool ShouldExcludeSelectedEntities
        {
            get
            {
                // Without a selector the getter reports true and the setter drops the value.
                return m_entitySelector == null || m_entitySelector.ShouldExcludeSelectedEntities;
            }
            set
            {
                if (m_entitySelector != null)
                {
                    m_entitySelector.ShouldExcludeSelectedEntities = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the view that the EntityListWidget should map
        /// </summary>
        public Type ViewType { get; set; }

        #endregion

        #region Constructors

        /// <summary> Constructor </summary>
        public EntityListWidget()
        {
            InitializeComponent();

            Title = TLanguage.GetString(6640);
            SetVisibility(false);

            // Subscribes after InitializeComponent; Dispose removes the same handler.
            SubscribeEntitySelector();
        }

        #endregion

        #region Methods

        /// <summary> Dispose widget </summary>
        public override void Dispose()
        {
            UnsubscribeEntitySelector();
        }

        /// <summary> Called when selected changed </summary>
        protected override void OnSelectedItemChanged()
        {
            // Uses the UIElement view of SelectedItem, so a selection that is not a UIElement also
            // hides the widget.
            SetVisibility(SelectedItem != null);
        }

        void OnEntitySelectorSelectedEntititesChanged(object sender, EventArgs e)
        {
            // The event is dropped while no item is selected or while the base class is handling a
            // selection change.
            FireConfigurationChanged();
        }

        /// <summary> Initialize the widget </summary>
        public void Initialize(IWorkspace workspace, EntityTypeCollectionData entityTypes)
        {
            // Delegates with an empty exclusion list.
            Initialize(workspace, entityTypes, new List<Guid>());
        }

        /// <summary> Initialize the widget </summary>
        public void Initialize(IWorkspace workspace, EntityTypeCollectionData entityTypeCollection, IList<Guid> excludedEntities)
        {
            m_workspace = workspace;
            // The workspace goes to the selector first. ViewType is passed on only when it is set;
            // otherwise the selector keeps its own.
            m_entitySelector.Initialize(workspace);
            if (ViewType != null)
            {
                m_entitySelector.ViewType = ViewType;
            }

            ((ICollection<EntityType>)m_entitySelector.EntityTypes).Clear();
            ((ICollection<EntityType>)m_entitySelector.SelectableEntityTypes).Clear();
            // The currently held type collections are emptied before the same entityTypeCollection
            // instance becomes both the listed and the selectable types.
            m_entitySelector.EntityTypes = entityTypeCollection;
            m_entitySelector.SelectableEntityTypes = entityTypeCollection;

            // Exclusions are replaced, not merged: the list is cleared and each id is copied in
            // order, duplicates included.
            m_entitySelector.ExcludedEntitites.Clear();
            foreach (var excludedEntity in excludedEntities)
            {
                m_entitySelector.ExcludedEntitites.Add(excludedEntity);
            }

            // Refresh comes last, after every setting above is in place.
            m_entitySelector.Refresh();
        }

        /// <summary> Refresh the widget </summary>
        public void Refresh()
        {
            m_entitySelector.Refresh();
        }

        private void SubscribeEntitySelector()
        {
            if (m_entitySelector != null)
            {
                m_entitySelector.SelectedEntititesChanged += OnEntitySelectorSelectedEntititesChanged;
            }
        }

        private void UnsubscribeEntitySelector()
        {
            if (m_entitySelector != null)
            {
                m_entitySelector.SelectedEntititesChanged -= OnEntitySelectorSelectedEntititesChanged;
            }
        }

        #endregion
    }
}
