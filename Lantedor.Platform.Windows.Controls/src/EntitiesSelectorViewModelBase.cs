/*
 * Keeps an editable list of entity Guids (Entities) plus a derived VisibleEntities list that holds
 * only the entries the workspace's entity manager can resolve, and removes entries picked in
 * SelectedEntities. Assigning a new Entities collection moves the CollectionChanged subscription
 * to it and rebuilds VisibleEntities; later adds, removals and resets update VisibleEntities item
 * by item. The AddEntity and RemoveSelectedEntities routed commands reach this instance through a
 * private CommandSink that pairs each with a Can… check and a handler. Adding opens a search
 * dialog that leaves out excluded and already-listed Guids, then passes each pick through a
 * validation hook that derived classes override.
 */
using Lantedor.Platform.Windows.Controls.Search;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.WPF.Utilities;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Windows.Controls;
using EntityType = Lantedor.Synergis.Common.Enumerations.EntityType;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Derived classes set EntityTypes, which filters the search dialog, and may override the Can…,
    /// Do… and Validate… hooks to restrict what can be added or removed.
    /// </summary>
    public abstract class EntitiesSelectorViewModelBase : DependencyObject, ICommandSink, IEntitiesSelectorModelView
    {
        /// <summary>
        /// The change callback moves the CollectionChanged handler from the old collection to the
        /// new one, so VisibleEntities follows whichever collection is currently assigned.
        /// </summary>
        public static readonly DependencyProperty EntitiesProperty = DependencyProperty.Register(nameof(Entities), typeof(ObservableCollection<Guid>), typeof(EntitiesSelectorViewModelBase), new PropertyMetadata(OnPropertyEntitiesChanged));
        public static readonly DependencyProperty SelectedEntitiesProperty = DependencyProperty.Register(nameof(SelectedEntities), typeof(ObservableCollection<Guid>), typeof(EntitiesSelectorViewModelBase));
        /// <summary>
        /// Holds entries of Entities without duplicates and only when CanSeeEntity accepts them; it
        /// is rebuilt on each Entities assignment and patched on each collection change.
        /// </summary>
        public static readonly DependencyProperty VisibleEntitiesProperty = DependencyProperty.Register(nameof(VisibleEntities), typeof(ObservableCollection<Guid>), typeof(EntitiesSelectorViewModelBase));

        /// <summary>
        /// Both commands are static and shared by all instances; each instance handles them through
        /// its own CommandSink registration in InitializeCommands.
        /// </summary>
        public static RoutedUICommand AddEntity { get; private set; }

        public static RoutedUICommand RemoveSelectedEntities { get; private set; }

        /// <summary>
        /// When false, OnBeforeQueryLaunched requires the Synchronized state to be off on entity
        /// page queries, so synchronized entities are not offered; the constructor sets it to true.
        /// </summary>
        public bool AllowSynchronizedEntities { get; set; }

        public ObservableCollection<Guid> Entities
        {
            get { return (ObservableCollection<Guid>)GetValue(EntitiesProperty); }
            set { SetValue(EntitiesProperty, value); }
        }

        public EntityTypeCollection EntityTypes { get; protected set; }

        public ObservableCollection<Guid> SelectedEntities
        {
            get { return (ObservableCollection<Guid>)GetValue(SelectedEntitiesProperty); }
            private set { SetValue(SelectedEntitiesProperty, value); }
        }

        public ObservableCollection<Guid> VisibleEntities
        {
            get { return (ObservableCollection<Guid>)GetValue(VisibleEntitiesProperty); }
            private set { SetValue(VisibleEntitiesProperty, value); }
        }

        private CommandSink CommandSink { get; set; }

        /// <summary>
        /// May be null or empty; when it has items it is merged with the current Entities to build
        /// the dialog's exclusion list.
        /// </summary>
        private IList<Guid> ExcludedEntities { get; set; }

        protected IWorkspace Workspace { get; set; }

        static EntitiesSelectorViewModelBase()
        {
            AddEntity = new RoutedUICommand("AddEntity", "AddEntity", typeof(EntitiesSelectorViewModelBase));
            RemoveSelectedEntities = new RoutedUICommand("RemoveSelectedEntities", "RemoveSelectedEntities", typeof(EntitiesSelectorViewModelBase));
        }

        /// <summary>
        /// Initializes a new EntitiesSelectorViewModelBase
        /// </summary>
        protected EntitiesSelectorViewModelBase(IWorkspace workspace, IList<Guid> excludedEntities)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));

            Workspace = workspace;
            // Both collections are created here because OnEntitiesChanged clears VisibleEntities
            // and CanRemoveSelectedEntities reads SelectedEntities, so neither is ever null after
            // construction.
            SelectedEntities = new ObservableCollection<Guid>();
            VisibleEntities = new ObservableCollection<Guid>();
            // Commands are registered during construction so the command sink can answer as soon
            // as the view binds.
            InitializeCommands();

            ExcludedEntities = excludedEntities;
            AllowSynchronizedEntities = true;
        }

        /// <summary>
        /// Handles Entities being changed
        /// </summary>
        private static void OnPropertyEntitiesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The static callback only forwards old and new values to the virtual instance method,
            // so derived classes can extend the reaction by overriding OnEntitiesChanged.
            if (sender is EntitiesSelectorViewModelBase viewModelEntities)
            {
                viewModelEntities.OnEntitiesChanged(e.OldValue as ObservableCollection<Guid>, e.NewValue as ObservableCollection<Guid>);
            }
        }

        /// <summary>
        /// Handles an Entity being added
        /// </summary>
        protected void OnAddEntity()
        {
            // Without an Entities collection there is nothing to add to or exclude, so no dialog
            // is shown; CanAddEntity uses the same test.
            if (Entities != null)
            {
                using (var searchDlg = new SearchDlg(Workspace))
                {
                    // The handler is attached before the dialog runs so every query it launches is
                    // adjusted, and it is detached once the dialog closes.
                    searchDlg.BeforeQueryLaunched += OnBeforeQueryLaunched;
                    searchDlg.SetEntityTypeFilters(EntityTypes, true);
                    if (ExcludedEntities != null && ExcludedEntities.Count > 0)
                    {
                        // Example: ExcludedEntities {A} and Entities {B, C} give an exclusion list
                        // {A, B, C}, so entries already in the list are not offered again.
                        List<Guid> allExcludedItems = new List<Guid>(ExcludedEntities);
                        allExcludedItems.AddRange(Entities);
                        searchDlg.SetExcludedItems(allExcludedItems);
                    }
                    else
                    {
                        searchDlg.SetExcludedItems(new List<Guid>(Entities));
                    }

                    var result = searchDlg.ShowDialog();
                    // ShowDialog returns a nullable bool; only an explicit true with at least one
                    // picked Guid leads to adding, and the list of entries actually added is not
                    // used here.
                    if (result.HasValue && result.Value && searchDlg.SelectedGuidItems.Count > 0)
                    {
                        DoAddEntity(searchDlg.SelectedGuidItems);
                    }

                    searchDlg.BeforeQueryLaunched -= OnBeforeQueryLaunched;
                }
            }
        }

        protected virtual void OnBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            // Only entity page queries carry the state filter; other query types pass through
            // unchanged.
            if (!AllowSynchronizedEntities && e.Query is EntityPageQuery pageQuery)
            {
                pageQuery.State.StateMustBeOff(States.Synchronized);
            }
        }

        /// <summary>
        /// Handles Entities being changed
        /// </summary>
        protected virtual void OnEntitiesChanged(ObservableCollection<Guid> oldValue, ObservableCollection<Guid> newValue)
        {
            if (oldValue != null)
            {
                // Unsubscribing stops a collection that has been replaced from still changing
                // VisibleEntities.
                oldValue.CollectionChanged -= EntitiesCollectionChanged;
            }

            // VisibleEntities is rebuilt from scratch, so each entry of the new collection is
            // re-checked through OnEntityAdded before the handler is attached.
            VisibleEntities.Clear();
            if (newValue != null)
            {
                foreach (var entity in newValue)
                {
                    OnEntityAdded(entity);
                }

                newValue.CollectionChanged += EntitiesCollectionChanged;
            }
        }

        /// <summary>
        /// Handles Selected Entities being removed
        /// </summary>
        protected void OnRemoveSelectedEntities()
        {
            if (SelectedEntities != null && SelectedEntities.Count > 0)
            {
                // A fixed copy is passed so the removal loop does not run over SelectedEntities
                // itself while entries are being removed.
                var itemsToRemove = new List<Guid>(SelectedEntities);
                DoRemoveEntity(itemsToRemove);
            }
        }

        /// <summary>
        /// Handles when Entity collection is cleared
        /// </summary>
        private void OnEntitiesCleared()
        {
            VisibleEntities.Clear();
        }

        /// <summary>
        /// Handles an Entity being added
        /// </summary>
        private void OnEntityAdded(Guid entity)
        {
            // Duplicates are skipped and an entry is shown only when CanSeeEntity resolves it, so
            // Entities can hold Guids that VisibleEntities omits.
            if (!VisibleEntities.Contains(entity) && Workspace != null && CanSeeEntity(entity))
            {
                VisibleEntities.Add(entity);
            }
        }

        /// <summary>
        /// Handles an Entity being removed
        /// </summary>
        private void OnEntityRemoved(Guid entity)
        {
            if (VisibleEntities.Contains(entity))
            {
                VisibleEntities.Remove(entity);
            }
        }

        /// <summary>
        /// Interface method used by the ICommandSink interface to see if a command can be executed.
        /// </summary>
        public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            // With no command sink the command is reported as unhandled and not executable.
            bool canExecute = false;
            if (CommandSink != null)
            {
                canExecute = CommandSink.CanExecuteCommand(command, parameter, out handled);
            }
            else
            {
                handled = false;
            }
            return canExecute;
        }

        /// <summary>
        /// Interface method used by the ICommandSink interface to execute command.
        /// </summary>
        public void ExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            if (CommandSink != null)
            {
                CommandSink.ExecuteCommand(command, parameter, out handled);
            }
            else
            {
                handled = false;
            }
        }

        protected virtual bool CanAddEntity()
        {
            return Entities != null;
        }

        /// <summary>
        /// Whether we can remove selected entities or not.
        /// </summary>
        protected virtual bool CanRemoveSelectedEntities()
        {
            return SelectedEntities != null && SelectedEntities.Count > 0;
        }

        protected virtual bool CanSeeEntity(Guid entity)
        {
            // An entry counts as visible only when the entity manager returns an IBOEntity for its
            // Guid.
            return Workspace != null && Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(entity) != null;
        }

        /// <summary>
        /// Executes the add entity method
        /// </summary>
        protected virtual IList<Guid> DoAddEntity(IList<Guid> entitiesToAdd)
        {
            // Only entries that pass ValidateDoAddEntity are added and returned, letting overrides
            // compare the result with the request to find rejected entries.
            IList<Guid> entitiesAdded = new List<Guid>();
            foreach (var entity in entitiesToAdd)
            {
                if (ValidateDoAddEntity(entity))
                {
                    Entities.Add(entity);
                    entitiesAdded.Add(entity);
                }
            }
            return entitiesAdded;
        }

        /// <summary>
        /// Executes the remove selected entities method
        /// </summary>
        protected virtual IList<Guid> DoRemoveEntity(IList<Guid> entitiesToRemove)
        {
            IList<Guid> entitiesRemoved = new List<Guid>();
            foreach (var entity in entitiesToRemove)
            {
                // Guids that are not in Entities are skipped, so the returned list holds only
                // entries that were actually removed.
                if (Entities.Contains(entity) && ValidateDoRemoveSelectedEntities(entity))
                {
                    Entities.Remove(entity);
                    entitiesRemoved.Add(entity);
                }
            }
            return entitiesRemoved;
        }

        protected virtual bool ValidateDoAddEntity(Guid entity)
        {
            return CanSeeEntity(entity);
        }

        protected virtual bool ValidateDoRemoveSelectedEntities(Guid entity)
        {
            // By default every removal is allowed.
            return true;
        }

        /// <summary>
        /// Entities collection changed
        /// </summary>
        private void EntitiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e != null)
            {
                // A reset, as raised by Clear, carries no item lists, so VisibleEntities is
                // emptied here rather than item by item.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    OnEntitiesCleared();
                }

                // A Replace event carries both lists: the old Guid is removed from VisibleEntities
                // first, then the new one is checked and added.
                if (e.OldItems != null)
                {
                    foreach (var entity in e.OldItems.Cast<Guid>())
                    {
                        OnEntityRemoved(entity);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (var entity in e.NewItems.Cast<Guid>())
                    {
                        OnEntityAdded(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the commands
        /// </summary>
        private void InitializeCommands()
        {
            //Instantiate the command sink and add the commands to listen to
            CommandSink = new CommandSink();
            // Each command is paired with its Can… check and handler, so overrides of those
            // virtual methods change command behaviour without a new registration.
            CommandSink.RegisterCommand(AddEntity, param => CanAddEntity(), param => OnAddEntity());
            CommandSink.RegisterCommand(RemoveSelectedEntities, param => CanRemoveSelectedEntities(), param => OnRemoveSelectedEntities());

            // Forces WPF to re-query CanExecute so bound controls pick up the new registrations at
            // once.
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
