using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls {
    /*
     * Usage :
     * 
     * - In your model view
     * public ObservableCollection<Guid> Entities { get; set; } // The items you want to show in the list
     * - In your client
     * entitiesSelector.Initialize( workspace , entitiesSelectorModelView ) // Call it in code behind
     *
     * You might want to bind SelectedEntities
     */

    /// <summary>
    /// Interaction logic for EntitiesSelector.xaml
    /// </summary>
    public partial class EntitiesSelector : UserControl {
        private List<Guid> ExcludedEntities { get; set; }

        // ModelView is an IEntitiesSelectorModelView
        public readonly static DependencyProperty ModelViewProperty =
            DependencyProperty.Register("ModelView", typeof(IEntitiesSelectorModelView), typeof(EntitiesSelector),
            new PropertyMetadata(OnPropertyModelViewChanged));

        /// <summary>
        /// Private on purpose. It is set through Initialize, whose guard rejects a null model view.
        /// </summary>
        IEntitiesSelectorModelView ModelView
        {
            set { SetValue(ModelViewProperty, value); }
            get { return (IEntitiesSelectorModelView)GetValue(ModelViewProperty); }
        }

        // SelectedEntities is an ObservableCollection<Guid>
        private readonly static DependencyProperty SelectedEntitiesProperty =
            DependencyProperty.Register("SelectedEntities", typeof(ObservableCollection<Guid>), typeof(EntitiesSelector),
            new PropertyMetadata(OnPropertySelectedEntitiesChanged));

        public ObservableCollection<Guid> SelectedEntities
        {
            set { SetValue(SelectedEntitiesProperty, value); }
            get { return (ObservableCollection<Guid>)GetValue(SelectedEntitiesProperty); }
        }

        public EntitiesSelector() {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize method to be called in client.
        /// </summary>
        public void Initialize(IWorkspace workspace, IEntitiesSelectorModelView modelView) {
            Guard.ArgumentNotNull(workspace, "workspace");
            Guard.ArgumentNotNull(modelView, "modelView");

            // ModelView is assigned after Proxy so the change callback sees the proxy already set.
            Proxy = workspace.Proxy;
            ModelView = modelView;

            // Each converter is initialized only if the resource exists and has the expected type;
            // otherwise it is skipped without error.
            if (Resources.Contains("EntityToNameConverter")) {
                EntityToNameConverter nameConverter = Resources["EntityToNameConverter"] as EntityToNameConverter;
                if (nameConverter != null) {
                    nameConverter.Initialize(workspace);
                }
            }

            if (Resources.Contains("EntityToIconConverter")) {
                EntityToIconConverter iconConverter = Resources["EntityToIconConverter"] as EntityToIconConverter;
                if (iconConverter != null) {
                    iconConverter.Initialize(workspace);
                }
            }
        }

        /// <summary>
        /// Initialize method to be called in client. This method take an excluded entitites list
        /// used to exclude guid from being displayed in the entities list
        /// </summary>
        public void Initialize(IWorkspace workspace, IEntitiesSelectorModelView modelView, List<Guid> excludedEntities) {
            // Set before Initialize so the list is already in place when ModelView is assigned and
            // its change callback runs. A null argument is stored as is.
            ExcludedEntities = excludedEntities;
            Initialize(workspace, modelView);
        }

        /// <summary>
        /// A new SelectedEntities collection becomes the model view's Entities. Before a model view
        /// is set, the change is dropped here and picked up by OnModelViewChanged.
        /// </summary>
        private static void OnPropertySelectedEntitiesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            EntitiesSelector entitiesSelector = sender as EntitiesSelector;
            if (entitiesSelector != null && entitiesSelector.ModelView != null) {
                entitiesSelector.ModelView.Entities = entitiesSelector.SelectedEntities;
            }
        }

        private static void OnPropertyModelViewChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            EntitiesSelector entitiesSelector = sender as EntitiesSelector;
            if (entitiesSelector != null) {
                entitiesSelector.OnModelViewChanged();
            }
        }

        /// <summary>
        /// Runs only once both the model view and the list exist. It points ModelView.Entities at
        /// SelectedEntities when one is bound and then rebuilds ModelView.SelectedEntities from the list's current
        /// selection, so the two start out equal.
        /// </summary>
        private void OnModelViewChanged() {
            if (ModelView != null && m_itemsList != null) {
                if (SelectedEntities != null) {
                    ModelView.Entities = SelectedEntities;
                }
                // The collection is cleared in place rather than replaced, so anything bound to it
                // keeps the same instance.
                ModelView.SelectedEntities.Clear();
                foreach (Guid entity in EnumerableExtras.Cast<Guid>((ICollection)m_itemsList.SelectedItems)) {
                    ModelView.SelectedEntities.Add(entity);
                }
            }
        }

        /// <summary>
        /// Mirrors the list's selection into ModelView.SelectedEntities as a delta rather than a
        /// rebuild, so entries the list never held are left alone. Items that are not Guids are
        /// ignored.
        /// </summary>
        private void OnListSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (ModelView != null && m_itemsList != null && e != null) {
                List<Guid> removedGuids = new List<Guid>();

                foreach (object item in e.RemovedItems) {
                    if (item is Guid) {
                        removedGuids.Add((Guid)item);
                    }
                }

                List<Guid> addedGuids = new List<Guid>();
                foreach (object item in e.AddedItems) {
                    if (item is Guid) {
                        addedGuids.Add((Guid)item);
                    }
                }

                // Removals run before additions, so a Guid that is both removed and added in one
                // event ends up selected.
                foreach (Guid guid in removedGuids) {
                    if (ModelView.SelectedEntities.Contains(guid)) {
                        ModelView.SelectedEntities.Remove(guid);
                    }
                }

                foreach (Guid guid in addedGuids) {
                    // The Contains check keeps ModelView.SelectedEntities free of duplicates when
                    // the same Guid is reported more than once.
                    if (!ModelView.SelectedEntities.Contains(guid)) {
                        ModelView.SelectedEntities.Add(guid);
                    }
                }
            }
        }

        private IDatastoreProxy Proxy { get; set; }
    }
}
