/*
 * Builds and maintains a drill-down tree for one current entity: a root node and a set of category
 * nodes (actions, automations, external-system role, partitions, plus any a subclass registers),
 * each filled lazily the first time it is expanded. Expanding a category queues its registered
 * WaitCallback on the thread pool; that worker gathers entity guids or action infos and calls
 * InsertInTree, which moves to the dispatcher thread, starts an asynchronous entity query, and in
 * CompleteInsertInTree builds, colours, sorts and adds the child nodes while recording them in a
 * guid-to-nodes table. Proxy events use that table to refresh or detach nodes in place. Insert,
 * Remove and Edit check permissions, show search or confirmation dialogs, change partition
 * membership or actions, raise Modified and repopulate the category. Initialize must run, and
 * CurrentEntity must be set, before Nodes or Root are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Collections.Sorting;
using Lantedor.Diagnostics.Logging;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.DrillDown;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Platform.Windows.Controls.Search;
using Lantedor.Sentinel.Common.DataSet.Automation;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.DSProxy.BO;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Events;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.EntityRelations;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Windows.Controls;
using Define = Lantedor.Sentinel.Common.Config.Define;
using PlatformUIFeatureFlags = Lantedor.Platform.Common.PlatformUIFeatureFlags;

namespace Lantedor.Platform.Windows.Controls.DrillDown
{
  /// <summary>
  /// Derives from DependencyObject so Icon, Text and ToolTip can be bound, and so its Dispatcher
  /// property gives the thread that created it; the UI work below is marshalled to that thread.
  /// Most behaviour is exposed through virtual hooks that subclasses override to add categories or
  /// change insert and remove rules.
  /// </summary>
  public class DrillDownBase : DependencyObject, IDrillDown, IDrillDownCommon, IDisposable, INotifyPropertyChanged
  {
    /// <summary>
    /// Registered read-only, so only this class can write Icon (through the private setter);
    /// readers outside go through IconPropertyKey.DependencyProperty.
    /// </summary>
    public static readonly DependencyPropertyKey IconPropertyKey = DependencyProperty.RegisterReadOnly("Icon", typeof(ImageSource), typeof(DrillDownBase), new System.Windows.PropertyMetadata((PropertyChangedCallback)null));
    /// <summary>
    /// Defaults to an empty string rather than null, so readers of Text get a non-null value until
    /// it is set.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(DrillDownBase), new System.Windows.UIPropertyMetadata(string.Empty));
    public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(object), typeof(DrillDownBase), new System.Windows.UIPropertyMetadata((PropertyChangedCallback)null));
    /// <summary>
    /// Threshold used by InsertInTree(IList&lt;Guid&gt;, Guid): with 501 guids the category gets
    /// one count node showing 501 and no entity query is made; with exactly 500 each entity is
    /// still listed.
    /// </summary>
    protected const int MaximumNumberOfDisplayedEntities = 500;
    /// <summary>
    /// Maps a category guid to its node. Filled by RegisterCategory, emptied by GetCategoryNodes
    /// before re-registration and by Dispose; most accesses hold m_oSyncLock because population
    /// runs on pool threads.
    /// </summary>
    protected readonly Dictionary<Guid, CategoryDrillDownTreeNode> m_categories = new Dictionary<Guid, CategoryDrillDownTreeNode>();
    /// <summary>
    /// Entities on which BeginEdit succeeded through this object; EndEdit ends each of them and
    /// empties the list.
    /// </summary>
    private readonly List<IBOEntity> m_editedEntities = new List<IBOEntity>();
    /// <summary>
    /// Stays Guid.Empty until RegisterStaticCategoryNodes registers the matching category;
    /// RegisterCategory also returns Guid.Empty when it skips a category.
    /// </summary>
    protected Guid m_guidActionsCategory = Guid.Empty;
    protected Guid m_guidAutomationCategory = Guid.Empty;
    /// <summary>
    /// Maps an entity guid to a List&lt;EntityDrillDownTreeNode&gt;, a list because one entity can
    /// appear under several categories. CompleteInsertInTree adds to it, OnEntityInvalidated reads
    /// it to update nodes, and OnEntityRemoved drops the entry after detaching its nodes.
    /// </summary>
    private readonly Hashtable m_htMonitoredEntities = new Hashtable();
    private readonly QuickSorter m_oQuickSorter = new QuickSorter();
    /// <summary>
    /// Guards m_categories, m_htMonitoredEntities and the m_fDisposed checks across the UI thread
    /// and the pool threads that run category population.
    /// </summary>
    private readonly object m_oSyncLock = new object();
    protected Guid m_guidPartitionCategory = Guid.Empty;
    protected Guid m_guidRoleCategory = Guid.Empty;
    /// <summary>
    /// Set only after Dispose(true) completes; checked under the lock so event handlers and late
    /// population callbacks stop touching the tables.
    /// </summary>
    private bool m_fDisposed;
    /// <summary>
    /// Lets SubscribeToProxy be called repeatedly with the same value without adding or removing
    /// the handlers twice.
    /// </summary>
    private bool m_fSubscribedToProxy;
    protected Dispatcher m_dispatcher;
    /// <summary>
    /// Cached root node, built on first read of Root and cleared by Reset.
    /// </summary>
    private DrillDownTreeNode m_node;
    /// <summary>
    /// Cached category collection, built on first read of Nodes and cleared by Reset.
    /// </summary>
    private ObservableCollection<IDrillDownTreeNode> m_nodes;
    /// <summary>
    /// Extra label per entity guid appended to entity node text in CompleteInsertInTree; nothing in
    /// this class adds to it, so subclasses fill it, and Reset empties it.
    /// </summary>
    protected Dictionary<Guid, string> m_nodesAditionnalText = new Dictionary<Guid, string>();

    /// <summary>
    /// Set to true by Initialize and handed to the search dialog in GetInsertedEntities to allow
    /// picking several entities at once.
    /// </summary>
    public bool AllowMultipleSelection { get; protected set; }

    /// <summary>
    /// Computed by UpdateHasMultiplePartitions; while false, RegisterCategory refuses
    /// Partition-typed categories registered through the EntityTypeData overloads, so no partition
    /// category appears.
    /// </summary>
    public bool HasMultiplePartitions { get; private set; }

    public ImageSource Icon
    {
      get { return (ImageSource) GetValue(IconPropertyKey.DependencyProperty); }
      private set { SetValue(IconPropertyKey, value); }
    }

    /// <summary>
    /// This object always stands for the root of the drill-down.
    /// </summary>
    public bool IsRoot
    {
      get { return true; }
    }

    public ObservableCollection<IDrillDownTreeNode> Nodes
    {
      get
      {
        // The first read calls GetCategoryNodes, which runs the registration hooks and
        // dereferences CurrentEntity, Proxy and Workspace; after Reset the next read rebuilds
        // everything. PropertyChanged fires only on a rebuild, not on every read.
        if (m_nodes == null)
        {
          m_nodes = GetCategoryNodes();
          OnPropertyChanged(new PropertyChangedEventArgs("Nodes"));
        }
        return m_nodes;
      }
    }

    public IDrillDownTreeNode Root
    {
      get
      {
        if (m_node == null)
        {
          // Needs CurrentEntity to be set; the node takes the entity's name and small image and
          // starts expanded.
          m_node = new DrillDownTreeNode(CurrentEntity.Name, EntityImage.GetSmallImage(Proxy, CurrentEntity.EntityGuid, false)) {IsExpanded = true};
          OnPropertyChanged(new PropertyChangedEventArgs("Root"));
        }
        return m_node;
      }
    }

    public string Text
    {
      get { return (string) GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    public object ToolTip
    {
      get { return GetValue(ToolTipProperty); }
      set { SetValue(ToolTipProperty, value); }
    }

    public IWorkspace Workspace { get; private set; }

    /// <summary>
    /// Many members dereference this without a null check (Root, RegisterStaticCategoryNodes,
    /// PopulatePartition, CanRemove), so it must be set before the tree is built or edited.
    /// </summary>
    public IBOEntity CurrentEntity { get; set; }

    protected IDatastoreProxy Proxy { get; private set; }

    /// <summary>
    /// Raised through FireConfigurationChanged after an insert or remove actually changed the
    /// configuration.
    /// </summary>
    public event EventHandler Modified;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raised by AddCategoryChildNode each time it is called, from its finally block, so it fires
    /// even when Root is null or filling a category throws.
    /// </summary>
    public event EventHandler PopulationCompleted;

    #region IDisposable Members

    public void Dispose()
    {
      // The flag makes a second Dispose call a no-op; SuppressFinalize skips the finalizer, which
      // would only call Dispose(false).
      if (!m_fDisposed)
      {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        m_fDisposed = true;
      }
    }

    protected virtual void Dispose(bool fDisposing)
    {
      // Managed cleanup happens only on the explicit Dispose path; the finalizer path passes false
      // and does nothing in this class.
      if (fDisposing)
      {
        //Unsubscribe from proxy
        SubscribeToProxy(false);

        lock (m_oSyncLock)
        {
          if (m_categories != null)
          {
            m_categories.Clear();
          }

          if (m_htMonitoredEntities != null)
          {
            m_htMonitoredEntities.Clear();
          }
        }
      }
    }

    ~DrillDownBase()
    {
      // Dispose(false) does no work in this class; it only gives subclass overrides a
      // finalizer-time call.
      Dispose(false);
    }

    #endregion

    /// <summary>
    /// Added entities are not shown until a category is repopulated, for example after Insert or
    /// the first expansion.
    /// </summary>
    protected virtual void OnEntityAdded(object sender, EntityAddedEventArgs e)
    {
        // Do not refresh when items are added
    }

    protected virtual void OnEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
    {
      // Keeps updates about the current entity or any entity shown in the tree. The Where is
      // evaluated lazily, so the filter runs again for the second loop below; CurrentEntity must
      // be non-null here.
      IEnumerable<EventUpdateData> editedEntities = e.Updates.Where(u => u.EntityGuid == CurrentEntity.EntityGuid ||
                                                                         m_htMonitoredEntities.ContainsKey(u.EntityGuid));

      var entityQuery = new EntityGuidQuery();
      foreach (EventUpdateData update in editedEntities)
      {
        // An update is relevant when property data or the name changed, when the managing state of
        // a cardholder, credential, lock schedule group or action changed, when a cardholder's
        // state changed, or when the running state of a type that supports running changed. A
        // managing-state change on a door, for instance, matches none of these.
        if (((ValidFlags)update.ValidFlag & ValidFlags.PropertyData) != ValidFlags.None ||
            ((ValidFlags)update.ValidFlag & ValidFlags.EntityName) != ValidFlags.None ||
            ((((ValidFlags)update.ValidFlag & ValidFlags.ManagingState) != ValidFlags.None) &&
            (update.EntityType == EntityType.Cardholder || update.EntityType == EntityType.Credential || update.EntityType == EntityType.LockScheduleGroup ||
             update.EntityType == EntityType.Action)) ||
            ((((ValidFlags)update.ValidFlag & ValidFlags.State) != ValidFlags.None) &&
             update.EntityType == EntityType.Cardholder) ||
            ((((ValidFlags)update.ValidFlag & ValidFlags.RunningState) != ValidFlags.None) &&
             Define.GlobalTypes.DoesSupportRunning(update.EntityType)))
        {
          // The refresh always asks for property data and managing state, whichever flag made the
          // update relevant.
          entityQuery.AddQuery(update.EntityGuid, update.EntityType, ValidFlags.PropertyData | ValidFlags.ManagingState);
        }
      }

      if (entityQuery.QueryData.Count > 0)
      {
        // One batched query for all relevant updates, issued before the second loop reads entities
        // and updates any node.
        Proxy.EntityManager.EntityQuery(entityQuery);
      }

      foreach (EventUpdateData update in editedEntities)
      {
        // Same condition as the first loop, so only updates that caused a refresh change the tree.
        if (((ValidFlags)update.ValidFlag & ValidFlags.PropertyData) != ValidFlags.None ||
            ((ValidFlags)update.ValidFlag & ValidFlags.EntityName) != ValidFlags.None ||
            ((((ValidFlags)update.ValidFlag & ValidFlags.ManagingState) != ValidFlags.None) &&
            (update.EntityType == EntityType.Cardholder || update.EntityType == EntityType.Credential || update.EntityType == EntityType.LockScheduleGroup ||
             update.EntityType == EntityType.Action)) ||
            ((((ValidFlags)update.ValidFlag & ValidFlags.State) != ValidFlags.None) &&
             update.EntityType == EntityType.Cardholder) ||
            ((((ValidFlags)update.ValidFlag & ValidFlags.RunningState) != ValidFlags.None) &&
             Define.GlobalTypes.DoesSupportRunning(update.EntityType)))
        {
          List<EntityDrillDownTreeNode> monitoredEntities;
          // The lookup is done under the lock; if the object was disposed the rest of the batch is
          // abandoned.
          lock (m_oSyncLock)
          {
            if (m_fDisposed)
            {
              return;
            }

            monitoredEntities = m_htMonitoredEntities[update.EntityGuid] as List<EntityDrillDownTreeNode>;
          }

          // Root updates read CurrentEntity's own values, so an update about a child with the name
          // flag just rewrites the root with the current entity's unchanged name.
          if (CurrentEntity != null)
          {
            // Reading Root creates the root node if it does not exist yet.
            DrillDownTreeNode dditn = Root as DrillDownTreeNode;
            if (dditn != null)
            {
              // HasFlag is used here while the other checks mask with &; both test the same bits.
              if (update.ValidFlag.HasFlag(ValidFlags.EntityName))
              {
                dditn.Text = CurrentEntity.Name;
              }

              if (update.ValidFlag.HasFlag(ValidFlags.RunningState) &&
                  Define.GlobalTypes.DoesSupportRunning(update.EntityType))
              {
                dditn.SetEntityNodeState(CurrentEntity.Type, CurrentEntity.Running);
              }

              // The root icon is reloaded only when the lock schedule group whose managing state
              // changed is the current entity itself.
              if ((update.ValidFlag.HasFlag(ValidFlags.ManagingState) &&
                   update.EntityType == EntityType.LockScheduleGroup && CurrentEntity.EntityGuid == update.EntityGuid))
              {
                dditn.Icon = EntityImage.GetSmallImage(Proxy, CurrentEntity.EntityGuid, false);
              }
            }
          }

          if (monitoredEntities != null)
          {
            // The entity is fetched once and applied to every node that shows it; if it is no
            // longer loaded, its nodes are left as they are.
            IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(update.EntityGuid);
            if (entity != null)
            {
              foreach (EntityDrillDownTreeNode entityNode in monitoredEntities)
              {
                // A rename also reloads the icon.
                if (((ValidFlags)update.ValidFlag & ValidFlags.EntityName) != ValidFlags.None)
                {
                  entityNode.Text = entity.Name;
                  entityNode.Icon = EntityImage.GetSmallImage(Proxy, entity.EntityGuid, false);
                }

                if (((ValidFlags)update.ValidFlag & ValidFlags.ManagingState) != ValidFlags.None)
                {
                  // Cardholder and credential nodes show their state from AccessStatus (Granted or
                  // not); the as-casts rely on EntityType matching the interface, otherwise a
                  // NullReferenceException follows.
                  if (update.EntityType == EntityType.Cardholder)
                  {
                    entityNode.SetEntityNodeState(entityNode.CategoryType,
                                                  ((entity as IBOCardholder).AccessStatus == AccessStatus.Granted));
                  }
                  else if (update.EntityType == EntityType.Credential)
                  {
                    entityNode.SetEntityNodeState(entityNode.CategoryType,
                                                  ((entity as IBOCredential).AccessStatus == AccessStatus.Granted));
                  }
                  else if (update.EntityType == EntityType.LockScheduleGroup)
                  {
                    // Lock schedule groups reflect managing state through their icon instead of a
                    // node state.
                    entityNode.Icon = EntityImage.GetSmallImage(Proxy, entity.EntityGuid, false);
                  }
                }

                if (((ValidFlags)update.ValidFlag & ValidFlags.RunningState) != ValidFlags.None &&
                    Define.GlobalTypes.DoesSupportRunning(update.EntityType))
                {
                  entityNode.SetEntityNodeState(entityNode.CategoryType, entity.Running);
                }
              }
            }
          }
        }
      }
    }

    protected virtual void OnEntityRemoved(object sender, EntityRemovedEventArgs e)
    {
      // For each removed guid, every node showing it is detached from its category parent and the
      // guid is dropped from the table; a node whose parent is not a category node stays attached.
      foreach (EventInsertData removedEntity in e.Updates)
      {
        List<EntityDrillDownTreeNode> monitoredEntities = null;
        lock (m_oSyncLock)
        {
          // Once disposed, the remaining removals in the batch are skipped.
          if (m_fDisposed)
          {
            return;
          }

          monitoredEntities = m_htMonitoredEntities[removedEntity.EntityGuid] as List<EntityDrillDownTreeNode>;
        }
        if (monitoredEntities != null)
        {
          foreach (EntityDrillDownTreeNode entityNode in monitoredEntities)
          {
            CategoryDrillDownTreeNode parentNode = entityNode.Parent as CategoryDrillDownTreeNode;
            if (parentNode != null)
            {
              parentNode.Remove(entityNode);
            }
          }

          m_htMonitoredEntities.Remove(removedEntity.EntityGuid);
        }
      }
    }

    private void OnBeforeExpandDrillDownTreeNode(object sender, RoutedEventArgs e)
    {
      // Population starts only on the first expansion: the flag is set before PopulateCategory, so
      // collapsing and expanding again does not queue another load. Later reloads go through
      // PopulateCategory directly.
      var drillCategory = sender as CategoryDrillDownTreeNode;
      if (drillCategory != null && !drillCategory.IsCategoryPopulated)
      {
        drillCategory.IsCategoryPopulated = true;
        PopulateCategory(drillCategory.Category);
      }
    }

    private void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, e);
      }
    }

    /// <summary>
    /// Builds the search-dialog exclusion list for a category. For the partition category the
    /// system partition is always excluded; DefaultSystemGuids are excluded only when
    /// AllowSystemEntities returns false, which the base implementation never does. Guids already
    /// listed are not added twice.
    /// </summary>
    public virtual void AddExcludedItem(CategoryDrillDownTreeNode oCatNode, List<Guid> excludedItems)
    {
      // When category is partition, exclude the system partition
      if (oCatNode.Category == m_guidPartitionCategory &&
          !excludedItems.Contains(Guids.SystemPartition))
      {
        excludedItems.Add(Guids.SystemPartition);
      }

      // Do not bind on System Entities, like those Built-In and Console User.
      if (AllowSystemEntities(oCatNode.Category))
      {
        return;
      }

      foreach (Guid entityGuid in Guids.DefaultSystemGuids)
      {
        if (!excludedItems.Contains(entityGuid))
        {
          excludedItems.Add(entityGuid);
        }
      }
    }

    /// <summary>
    /// Only action nodes are editable in the base class.
    /// </summary>
    public virtual bool CanEdit(IDrillDownTreeNode drillDownTreeNode)
    {
      return drillDownTreeNode is ActionDrillDownTreeNode;
    }

    /// <summary>
    /// For the partition category the user needs either the EditPartitionMemberships privilege or
    /// Edit access on the current entity; all categories then go through the common rules in
    /// CanInsertOrRemove.
    /// </summary>
    public virtual bool CanInsert(IDrillDownTreeNode drillDownTreeNode)
    {
      var dditn = drillDownTreeNode as CategoryDrillDownTreeNode;
      if (dditn != null && dditn.Category == m_guidPartitionCategory)
      {
        bool fIsAdmin = Proxy.SecurityManager.IsPrivilegeGranted(Privilege.EditPartitionMemberships, Proxy.CurrentUserGuid);
        //If we are admin, partition privilege grant us access to change members
        //Otherwise we need the edit privilege on the selected entity
        if (!fIsAdmin && !Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Edit, CurrentEntity.EntityGuid))
        {
          return false;
        }
      }
      return CanInsertOrRemove(drillDownTreeNode);
    }

    /// <summary>
    /// Returns true when the entity is not read-only, or when the node is a Partition-typed
    /// category and the user holds EditPartitionMemberships.
    /// </summary>
    public virtual bool CanModifyEntity(IBOEntity entity, IDrillDownTreeNode dridllDownTreeNode)
    {
      bool rlt = false;
      CategoryDrillDownTreeNode dditn = dridllDownTreeNode as CategoryDrillDownTreeNode;
      if (dditn != null && dditn.CategoryType == EntityType.Partition)
      {
        // The user has privilege to edit partition membership.
        rlt = Proxy.SecurityManager.IsPrivilegeGranted(Privilege.EditPartitionMemberships, Proxy.CurrentUserGuid);
      }

      // If the administrator has permission to edit the entity
      // OR
      // If the entity is readable
      return rlt || !entity.IsReadOnly;
    }

    /// <summary>
    /// Null, or a node whose own CanNavigateTo is false, gives false. Entity nodes also need the
    /// entity loaded, not hidden from the UI, and Display access for the logged-on user; action
    /// nodes are always navigable; other node kinds are not.
    /// </summary>
    public virtual bool CanNavigateTo(IDrillDownTreeNode drillDownTreeNode)
    {
      if (drillDownTreeNode == null)
      {
        return false;
      }

      bool displayable = false;

      if (drillDownTreeNode.CanNavigateTo)
      {
        if (drillDownTreeNode is EntityDrillDownTreeNode)
        {
          Guid guidEntity = ((EntityDrillDownTreeNode)drillDownTreeNode).EntityGuid;
          IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(guidEntity);
          if (entity != null)
          {
            displayable = !entity.HiddenFromUI && Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Display, guidEntity);
          }
        }
        else if (drillDownTreeNode is ActionDrillDownTreeNode)
        {
          displayable = true;
        }
      }
      return displayable;
    }

    /// <summary>
    /// Removal is refused for null nodes, placeholder nodes, nodes not directly under a category,
    /// nodes under a role category, several partition cases, and shared partition nodes; anything
    /// left must pass CanInsertOrRemove on the parent category.
    /// </summary>
    public virtual bool CanRemove(IDrillDownTreeNode drillDownTreeNode)
    {
      if (drillDownTreeNode != null)
      {
        if (drillDownTreeNode is EmptyDrillDownTreeNode ||
            drillDownTreeNode is ItemsCountDrillDownTreeNode)
        {
          return false;
        }

        var dditn = drillDownTreeNode.ToTreeViewItem().Parent as CategoryDrillDownTreeNode;
        if (dditn != null)
        {
          if (dditn.CategoryType == EntityType.Role)
          {
            return false;
          }

          if (dditn.CategoryType == EntityType.Partition && dditn.Category == m_guidPartitionCategory)
          {
            List<Guid> partitionGuids = CurrentEntity.Partitions;
            // With at most one partition left: refused if it is the root or system partition,
            // otherwise refused if the root partition entity is not loaded. Example: an entity
            // only in partition X with the root partition not loaded cannot be removed from X.
            if (partitionGuids.Count <= 1)
            {
              // Only the root partition, or the system partition, left?  We can't remove the entity from it.
              if (partitionGuids.Contains(Guids.RootPartition) || partitionGuids.Contains(Guids.SystemPartition))
              {
                return false;
              }

              // Even if the CurrentEntity (e.g. an Employee) only has X partition.  
              // We must make sure the root partition still exist.  It may have been deleted.
              IBOEntity rootPartition = Proxy.EntityManager.GetEntity<IBOEntity>(Guids.RootPartition);
              if (rootPartition == null)
              {
                return false;
              }
            }

            // Partition handling.  Only the subpartition associated to one of the logged on user's
            // partitions can be deleted.  If security is disabled, nothing can be removed from
            // the System partition.
            var dditnEntity = drillDownTreeNode as EntityDrillDownTreeNode;
            if (dditnEntity != null)
            {
              if (dditnEntity.EntityGuid == Guids.SystemPartition)
              {
                // Special security case: You can't remove the System partition
                return false;
              }

              // Special case: Do not allow removal of a shared partition that is not running
              var partition = Proxy.EntityManager.GetEntity<IBOEntity>(dditnEntity.EntityGuid);
              // A shared partition that is not running cannot be removed from the current entity's
              // partitions.
              if (partition != null && partition.Shared && !partition.Running)
              {
                return false;
              }

              // Same privilege-or-access rule as CanInsert, but checking Remove access on the
              // current entity.
              bool fIsAdmin = Proxy.SecurityManager.IsPrivilegeGranted(Privilege.EditPartitionMemberships, Proxy.CurrentUserGuid);
              if (!fIsAdmin && !Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Remove, CurrentEntity.EntityGuid))
              {
                return false;
              }
            }
          }

          //Shared partition logic. Since we cannot remove partitionless entities in a shared partition
          //we need to consider that the sharing partition can be removed too.
          EntityDrillDownTreeNode oNode = drillDownTreeNode as EntityDrillDownTreeNode;
          // Applies to every category, not only the partition one: a shared partition node is
          // never removable.
          if (oNode != null)
          {
            IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(oNode.EntityGuid);
            if (entity != null && entity.Shared && entity.Type == EntityType.Partition)
            {
              return false;
            }
          }

          // The parent category must still allow modification, e.g. it must not be a Role or
          // Automation category and must have CanInsertChildren.
          return CanInsertOrRemove(drillDownTreeNode.ToTreeViewItem().Parent as IDrillDownTreeNode);
        }
      }

      return false;
    }

    public virtual void Edit(IDrillDownTreeNode drillDownTreeNode)
    {
      // Only nodes directly under a category can be edited; the category is repopulated after a
      // successful edit.
      var dditn = drillDownTreeNode.ToTreeViewItem().Parent as CategoryDrillDownTreeNode;
      if (dditn == null)
      {
        return;
      }

      // CanEdit is virtual, but the type test keeps this path to action nodes even when an
      // override allows more.
      if (CanEdit(drillDownTreeNode) && drillDownTreeNode is ActionDrillDownTreeNode)
      {
        var action = (ActionDrillDownTreeNode)drillDownTreeNode;
        if (this.EditAction(action))
        {
          this.PopulateCategory(dditn.Category);
        }
      }
    }

    /// <summary>
    /// Ends every edit started through BeginEdit; Insert calls this when InsertSpecific reports no
    /// change.
    /// </summary>
    public void EndEdit()
    {
      foreach (IBOEntity entity in m_editedEntities)
      {
        entity.EndEdit();
      }
      m_editedEntities.Clear();
    }

    /// <summary>
    /// Adds the guids of entity nodes already in the category so the search dialog does not offer
    /// them again. Each item is cast to DrillDownTreeNode by the foreach, so an item of another
    /// type throws InvalidCastException.
    /// </summary>
    public virtual void ExcludePresentItems(ItemCollection nodes, List<Guid> excludedGuids)
    {
      foreach (DrillDownTreeNode dditn in nodes)
      {
        var tnEntity = dditn as EntityDrillDownTreeNode;
        if (tnEntity != null && !excludedGuids.Contains(tnEntity.EntityGuid))
        {
          excludedGuids.Add(tnEntity.EntityGuid);
        }
      }
    }

    /// <summary>
    /// Rebuilds the category list under the lock: clears m_categories, runs the custom hook then
    /// the static one, then wires lazy population and styles each node. Categories whose type the
    /// feature manager reports unavailable stay in m_categories but are not returned, so they never
    /// appear in Nodes.
    /// </summary>
    public virtual ObservableCollection<IDrillDownTreeNode> GetCategoryNodes()
    {
      var rlt = new ObservableCollection<IDrillDownTreeNode>();
      lock (m_oSyncLock)
      {
        // Clearing first means category guids registered by a previous build no longer resolve in
        // PopulateCategory or IsCategoryPopulated.
        m_categories.Clear();

        RegisterCustomCategoryNodes();
        RegisterStaticCategoryNodes();

        foreach (CategoryDrillDownTreeNode category in m_categories.Values)
        {
          category.Expanded += OnBeforeExpandDrillDownTreeNode;
          category.IsExpanded = false;
          category.Foreground = Brushes.White;
          if (FeatureAvailabilityManager.Instance.IsAvailable(category.CategoryType))
          {
            rlt.Add(category);
          }
        }
      }
      return rlt;
    }

    public void Initialize(IWorkspace workspace)
    {
      // Must run before anything that uses Proxy or Workspace; a null workspace is rejected by
      // Guard.
      Guard.NotNull(workspace, "workspace");
      Workspace = workspace;
      Proxy = workspace.Proxy;
      // Subscription needs Proxy, so it follows the assignment above.
      SubscribeToProxy(true);

      UpdateHasMultiplePartitions();
      AllowMultipleSelection = true;
    }

    public void Insert(IDrillDownTreeNode drillDownTreeNode)
    {
      // Insertion targets a category node; any other node is ignored.
      var oCatNode = drillDownTreeNode as CategoryDrillDownTreeNode;
      if (oCatNode == null)
      {
        return;
      }

      if (CanInsert(drillDownTreeNode))
      {
        // An automatic category doesn't allow good insertion nor removal,
        // just display text (it justs shows its content, not allowing the
        // content's modification)
        if (oCatNode.Category == m_guidActionsCategory)
        {
          // Actions are added through the action dialog instead of the search dialog; a confirmed
          // dialog reloads the category but does not raise Modified.
          if (this.InsertAction())
          {
            this.PopulateCategory(oCatNode.Category);
          }
        }
        else
        {
          // Null or an empty list means the dialog was cancelled or nothing was picked, and
          // nothing happens.
          List<Guid> insertedEntities = this.GetInsertedEntities(oCatNode);
          if (insertedEntities != null && insertedEntities.Count > 0)
          {
            // Show the insertion dialog for a manual category
            if (this.InsertSpecific(oCatNode, insertedEntities))
            {
              // On success Modified is raised before the category reloads, so listeners see the
              // change before the tree is rebuilt.
              this.FireConfigurationChanged();
              this.PopulateCategory(oCatNode.Category);
            }
            else
            {
              // End the edition if it was cancelled.
              this.EndEdit();
            }
          }
        }
      }
    }

    public virtual void PopulateCategory(Guid categoryGuid)
    {
      // The category's ThreadProc runs on a pool thread with the category guid as its state; the
      // Populate methods cast that state back to Guid. An unknown guid, a disposed object or a
      // null ThreadProc does nothing.
      lock (m_oSyncLock)
      {
        CategoryDrillDownTreeNode category;
        if (!m_fDisposed && m_categories.TryGetValue(categoryGuid, out category))
        {
          if (category.ThreadProc != null)
          {
            ThreadPool.QueueUserWorkItem(category.ThreadProc, category.Category);
          }
        }
      }
    }

    public virtual void Remove(IDrillDownTreeNode drillDownTreeNode)
    {
      // Removal needs the node's parent to be a category node, which is also the category reloaded
      // afterwards.
      var oCatNode = drillDownTreeNode.ToTreeViewItem().Parent as CategoryDrillDownTreeNode;

      if (oCatNode == null)
      {
        return;
      }

      if (CanRemove(drillDownTreeNode))
      {
        if (drillDownTreeNode is EntityDrillDownTreeNode)
        {
          // When the partition category has one item left, ConfirmRemoveLastPartition may ask the
          // user first; a No stops the removal.
          if (oCatNode.Category == m_guidPartitionCategory &&
              oCatNode.Items.Count == 1 && !ConfirmRemoveLastPartition())
          {
            return;
          }

          // The node is detached at once so the tree reflects the removal before the background
          // reload replaces the category's items.
          if (RemoveSpecific(drillDownTreeNode as EntityDrillDownTreeNode))
          {
            var oParentTreeItem = ((EntityDrillDownTreeNode) drillDownTreeNode).Parent as CategoryDrillDownTreeNode;
            if (oParentTreeItem != null)
            {
              oParentTreeItem.Remove(drillDownTreeNode);
            }

            FireConfigurationChanged();
            PopulateCategory(oCatNode.Category);
          }
        }
        else if (drillDownTreeNode is ActionDrillDownTreeNode)
        {
          // The action has to be removed from the entity (CurrentEntity represents the entity in this case).
          var action = (ActionDrillDownTreeNode)drillDownTreeNode;
          ((TBOEntity)action.Entity).RemoveEvent2Action(action.Id);
          FireConfigurationChanged();
          PopulateCategory(oCatNode.Category);
        }
      }
    }

    public void Reset()
    {
      // Clearing both caches makes the next read of Root and Nodes rebuild from the current
      // CurrentEntity, for example after it was changed.
      m_node = null;
      m_nodes = null;
      m_nodesAditionnalText.Clear();
      UpdateHasMultiplePartitions();
    }

    public void SubscribeToProxy(bool fSubscribe)
    {
      // Only a change of state touches the events, so the same handler is never added twice;
      // calling it with false before any subscription does nothing.
      if (fSubscribe != m_fSubscribedToProxy)
      {
        if (fSubscribe)
        {
          Proxy.EntityManager.EntityAdded += OnEntityAdded;
          Proxy.EntityManager.EntityRemoved += OnEntityRemoved;
          Proxy.EntityManager.EntityInvalidated += OnEntityInvalidated;
        }
        else
        {
          Proxy.EntityManager.EntityAdded -= OnEntityAdded;
          Proxy.EntityManager.EntityRemoved -= OnEntityRemoved;
          Proxy.EntityManager.EntityInvalidated -= OnEntityInvalidated;
        }
        m_fSubscribedToProxy = fSubscribe;
      }
    }

    /// <summary>
    /// Base implementation reports that no update is needed for any event.
    /// </summary>
    public virtual bool UpdateNeeded(EventUpdateData oEvent, bool fLocalUpdate, bool fIsLast)
    {
      return false;
    }

    /// <summary>
    /// Common insert/remove rule: the node must be a category; Role and Automation categories are
    /// read-only; there must be a current entity and it must not be the system partition; an entity
    /// that belongs to the system partition cannot have its partition category changed; otherwise
    /// the category's CanInsertChildren decides.
    /// </summary>
    protected bool CanInsertOrRemove(IDrillDownTreeNode drillDownTreeNode)
    {
      var dditn = drillDownTreeNode as CategoryDrillDownTreeNode;
      if (dditn == null)
      {
        return false;
      }

      // An automatic category doesn't support operations.
      if (dditn.CategoryType == EntityType.Role || 
          dditn.CategoryType == EntityType.Automation)
      {
        return false;
      }

      if (CurrentEntity == null || CurrentEntity.EntityGuid == Guids.SystemPartition)
      {
        return false;
      }

      // Only Admin Partition members can modify the System partition.
      if (dditn.Category == m_guidPartitionCategory && CurrentEntity.Partitions.Contains(Guids.SystemPartition))
      {
        return false;
      }

      return dditn.CanInsertChildren;
    }

    /// <summary>
    /// Indicates if the category contains system entities (Built-In partition, Built-In Administrators role, Console user, All Areas area...)
    /// </summary>
    protected virtual bool AllowSystemEntities(Guid guidCategory)
    {
      // Returning true makes AddExcludedItem skip DefaultSystemGuids; subclasses return false for
      // categories that must hide those entities.
      return true;
    }

    /// <summary>
    /// Hooked to the search dialog's BeforeQueryLaunched by GetInsertedEntities, and only narrows
    /// page queries for the partition category: deleted partitions are excluded, externally
    /// imported ones are excluded when the current entity is synchronised or shared partitions are
    /// not supported, and non-administrators are limited to the partitions from
    /// RetrieveAllowedPartitions.
    /// </summary>
    protected virtual void BeforeInsertQueryLaunched(IEntityQuery query, CategoryDrillDownTreeNode oCatNode)
    {
      // For deletion and Insertion of new partitions, we should only propose the ones the user is member of.
      if (oCatNode.Category.Equals(m_guidPartitionCategory))
      {
        var entityQuery = query as EntityPageQuery;
        if (entityQuery != null)
        {
          entityQuery.State.StateMustBeOff(States.Deleted); // No Deleted partitions
          if (CurrentEntity.Synchronised || (! PartitionHelper.SupportsSharedPartition(Proxy, CurrentEntity)))
          {
            entityQuery.State.StateMustBeOff(States.FromExternalSystem); // Do not allow the Imported Partition from LDAP
          }

          if (!Proxy.IsAdministrator)
          {
            IList<Guid> guidPartitions = RetrieveAllowedPartitions();
            if (guidPartitions.Count > 0)
            {
              entityQuery.EntityGuids.AddRange(guidPartitions);
            }
            else
            {
              entityQuery.EntityGuids.Add(Guid.Empty); // No Data is received
            }
          }
        }
      }
    }

    protected void BeginEdit(IBOEntity entity)
    {
      // A null entity, one already tracked, one already being edited, or one whose BeginEdit fails
      // is not added, so EndEdit only ends edits this object started.
      if (entity != null && !m_editedEntities.Contains(entity) && !entity.IsBeingEdited && entity.BeginEdit())
      {
        m_editedEntities.Add(entity);
      }
    }

    /// <summary>
    /// Factory hook for entity nodes; the category guid is unused here and lets subclasses build
    /// different node types per category.
    /// </summary>
    protected virtual EntityDrillDownTreeNode BuidEntityTreeNode(Guid category, string entityName,
      EntityType entityType, Guid entityGuid, IDatastoreProxy proxy)
    {
      return new EntityDrillDownTreeNode(entityName, entityType, entityGuid, proxy);
    }

    /// <summary>
    /// Asks only when the root partition entity is not loaded; otherwise removal of the last
    /// partition goes ahead without a prompt. Only a Yes answer returns true.
    /// </summary>
    protected virtual bool ConfirmRemoveLastPartition()
    {
      var bRlt = true;
      IBOEntity rootEntity = Proxy.EntityManager.GetEntity<IBOEntity>(Guids.RootPartition);
      if (rootEntity == null)
      {
        string strQuestion = TLanguage.GetString(10204);
        var messageResult = EmoMessageBox.Show(string.Format(strQuestion, CurrentEntity.Name), string.Empty, TLanguage.GetString(2322), TLanguage.GetString(1967),
                                   EmoMessageBoxImage.Question,
                                   EmoMessageBoxInput.YesNo);
        bRlt = messageResult.Input == EmoMessageBoxInput.Yes;
      }

      return bRlt;
    }

    protected virtual bool EditAction(ActionDrillDownTreeNode actionNode)
    {
      // Without the configuration service the edit is treated as cancelled; the dialog is disposed
      // whatever its result, and only a true dialog result counts as an edit.
      var service = Workspace.Services.Get<IConfigurationService>();
      if (service != null)
      {
        using (var window = service.CreateEntityActionDlg(actionNode.Entity.EntityGuid, actionNode.Id))
        {
          if ((window.ShowDialog()) == true)
          {
            return true;
          }
        }
      }

      return false;
    }

    protected void FireConfigurationChanged()
    {
      if (Modified != null)
      {
        Modified(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// fUpper matters only when fPlural is true; a type without a definition yields an empty
    /// string.
    /// </summary>
    protected string GetEntityTypeName(EntityType eType, bool fPlural, bool fUpper)
    {
      Define.EntityTypeDefinition definition = Define.GlobalTypes.GetEntityDefinition(eType);
      if (definition != null)
      {
        return TLanguage.GetString(fPlural
                                     ? (fUpper
                                          ? definition.PluralNameUpperCaseResourceID
                                          : definition.PluralNameLowerCaseResourceID)
                                     : definition.NameResourceID);
      }
      return string.Empty;
    }

    protected SmallImage GetEntityTypeSmallImage(EntityType eType)
    {
      return eType.GetSmallImage();
    }

    protected virtual List<Guid> GetInsertedEntities(CategoryDrillDownTreeNode oCatNode)
    {
      // The dialog is disposed when the method leaves, including on exceptions.
      using (var dlg = new SearchDlg(Workspace) { AllowsMultipleSelection = AllowMultipleSelection })
      {
        IEntityTypeCollectionData entityTypes = GetSelectedEntityTypeFilter(oCatNode);
        dlg.SetEntityTypeFilters(entityTypes, true, null);
        // Kept in a variable so the same delegate can be removed in the finally block; it lets
        // BeforeInsertQueryLaunched filter partition queries for this category.
        var beforeQueryLaunched = new EventHandler<BeforeQueryLaunchedEventArgs>((sender, e) => BeforeInsertQueryLaunched(e.Query, oCatNode));

        try
        {
          dlg.BeforeQueryLaunched += beforeQueryLaunched;

          // The exclusion list starts with the current entity so it cannot be added to itself,
          // then gets category-specific and already-present guids.
          var excludedItems = new List<Guid> { CurrentEntity.EntityGuid };

          // Category can have custom exclusions
          AddExcludedItem(oCatNode, excludedItems);

          // Exclude all Guids that are already in
          ExcludePresentItems(oCatNode.Items, excludedItems);

          dlg.SetExcludedItems(excludedItems);
          // Returns the selection only for an accepted dialog with at least one pick; every other
          // outcome falls through to null.
          if (dlg.ShowDialog() == true && dlg.SelectedGuidItems.Count > 0)
          {
            return dlg.SelectedGuidItems;
          }
        }
        finally
        {
          dlg.BeforeQueryLaunched -= beforeQueryLaunched;
        }
      }

      return null;
    }

    protected virtual IEntityTypeCollectionData GetSelectedEntityTypeFilter(CategoryDrillDownTreeNode oCatNode)
    {
      return oCatNode.EntityTypes;
    }

    protected virtual bool InsertAction()
    {
      // Same pattern as EditAction, but opens the dialog for a new action on the current entity.
      var service = Workspace.Services.Get<IConfigurationService>();
      if (service != null)
      {
        using (var window = service.CreateEntityActionDlg(CurrentEntity.EntityGuid))
        {
          if ((window.ShowDialog()) == true)
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Called from PopulateActions on a pool thread; the nodes are created on the dispatcher thread
    /// because they are WPF objects added to the tree there. One node is made per action info,
    /// grouped by owning entity in the dictionary's enumeration order.
    /// </summary>
    protected virtual void InsertInTree(IDictionary<IBOEntity, IList<IActionEventInfo>> actions, Guid guidCategory)
    {
      // Pass all elements to the GUI thread.
      Action action = () =>
      {
        var nodes = new List<ActionDrillDownTreeNode>();
        foreach (var entityActions in actions)
        {
          foreach (var actionInfo in entityActions.Value)
          {
            nodes.Add(new ActionDrillDownTreeNode(entityActions.Key, actionInfo, Proxy));
          }
        }

        AddCategoryChildNode(guidCategory, nodes.ToArray());
      };

      Dispatcher.BeginInvoke(action);
    }

    /// <summary>
    /// Replaces the children of the matching category in Nodes (reading Nodes may build the
    /// categories first). An empty array gives one EmptyDrillDownTreeNode and a count of 0.
    /// Categories hidden from Nodes by the feature check are not updated. Each entry of Nodes is
    /// cast to CategoryDrillDownTreeNode by the foreach.
    /// </summary>
    public void AddCategoryChildNode(Guid guidCategory, DrillDownTreeNode[] arrTreeNodes)
    {
      try
      {
        if (Root != null)
        {
          foreach (CategoryDrillDownTreeNode categoryItem in Nodes)
          {
            if (categoryItem.Category.Equals(guidCategory))
            {
              categoryItem.Items.Clear();
              if (arrTreeNodes.Length == 0)
              {
                categoryItem.Items.Add(new EmptyDrillDownTreeNode());
              }
              else
              {
                foreach (var childitem in arrTreeNodes)
                {
                  categoryItem.Items.Add(childitem);
                }
              }

              categoryItem.ShowItemsCount = true;
              // The count is the number of nodes passed in, e.g. 3 for three entity nodes and 0
              // for the placeholder case.
              categoryItem.ItemsCount = arrTreeNodes.Length;
            }
          }

          return;
        }
      }
      finally
      {
        if (PopulationCompleted != null)
        {
          PopulationCompleted(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Called from pool threads; the work runs on the dispatcher thread. A null list does nothing,
    /// so the category keeps its loading placeholder and PopulationCompleted is not raised.
    /// </summary>
    protected virtual void InsertInTree(IList<Guid> guids, Guid guidCategory)
    {
      // Pass all elements to the GUI thread.
      Action action = () =>
      {
        if (guids != null)
        {
          // The count path needs the category in m_categories; for an unknown category guid the
          // list path runs even above the limit.
          if (guids.Count > MaximumNumberOfDisplayedEntities && m_categories.ContainsKey(guidCategory))
          {
            //Do not display large number of Entities. For performance reasons.
            DisplayEntityCount(guids.Count, guidCategory);
          }
          else
          {
            // The loop walks a copy of the list it was given.
            var guidItems = new List<Guid>(guids);
            List<IBOEntity> entities = new List<IBOEntity>();
            // Entities may have been removed during the query.
            var entityQuery = new EntityGuidQuery();
            foreach (Guid entityGuid in guidItems)
            {
              IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
              if (entity != null && !entity.HiddenFromUI)
              {
                // Cardholders also request State, which is what OnEntityInvalidated reacts to for
                // cardholders.
                var validFlag = ValidFlags.PropertyData | ValidFlags.ManagingState | ValidFlags.RunningState | ValidFlags.EntityName | ValidFlags.EntityType;
                if (entity.Type == EntityType.Cardholder)
                {
                  validFlag |= ValidFlags.State;
                }
                entityQuery.AddQuery(entityGuid, entity.Type, validFlag);
                entities.Add(entity);
              }
            }

            // Only entities loaded and not hidden at this point become nodes; the array carries
            // them and the category to CompleteInsertInTree through AsyncState.
            var arr = new object[2] {entities, guidCategory};
            Proxy.EntityManager.BeginEntityQuery(entityQuery, CompleteInsertInTree, arr);
          }
        }
      };

      Dispatcher.BeginInvoke(action);
    }

    protected virtual void DisplayEntityCount(int entityCount, Guid guidCategory)
    {
      // The dictionary indexer throws KeyNotFoundException for an unknown guid, which is why
      // InsertInTree checks ContainsKey before calling this.
      var oCatNode = m_categories[guidCategory];
      if (oCatNode != null)
      {
        oCatNode.Items.Clear();
        oCatNode.Items.Add(new ItemsCountDrillDownTreeNode(entityCount));
        oCatNode.ShowItemsCount = true;
        oCatNode.ItemsCount = entityCount;
      }
    }


    private void CompleteInsertInTree(IAsyncResult result)
    {
      try
      {
        // A failed query is only logged; nodes are still built from the entity objects captured
        // before the query.
        Proxy.EntityManager.EndEntityQuery(result);
      }
      catch (Exception e)
      {
        GlobalLogManager.GetClassLogger(GetType()).Warning?.Trace(e, "InsertInTree query failed");
      }

      // Pass all elements to the GUI thread.
      Action action = () =>
      {
        List<IBOEntity> entities;
        Guid guidCategory;

        var arr = result.AsyncState as object[];
        // State that is not the expected two-element array ends the work silently, leaving the
        // category's current items and raising no PopulationCompleted.
        if (arr != null && arr.Length == 2 && arr[0] is List<IBOEntity> && arr[1] is Guid)
        {
          entities = (List<IBOEntity>) arr[0];
          guidCategory = (Guid) arr[1];
        }
        else
        {
          return;
        }

        var nodes = new List<EntityDrillDownTreeNode>(entities.Count);
        foreach (IBOEntity entity in entities)
        {
          EntityDrillDownTreeNode oEntityNode = BuidEntityTreeNode(guidCategory, entity.Name, entity.Type, entity.EntityGuid, Proxy);
          nodes.Add(oEntityNode);

          // Colouring rules: automations and the listed running-capable types are white when
          // running and red otherwise; credentials and cardholders are white when access is
          // granted and grey otherwise.
          if (entity.Type == EntityType.Automation)
          {
            oEntityNode.Foreground = (entity.Running) ? Brushes.White : Brushes.Red;
          }
          else if (entity.Type == EntityType.Farm)
          {
            // Farms get the archiver icon only when the current entity is an archiver role and the
            // farm's master role is some other entity; the role is looked up again for each farm.
            IBORole role = Proxy.EntityManager.GetEntity<IBORole>(CurrentEntity.EntityGuid);
            if (role != null && role.RoleType == Define.RoleGuids.Archiver)
            {
              if ((entity.Owners != null) && (entity.Owners.MasterRole != CurrentEntity.EntityGuid))
              {
                oEntityNode.Icon = ImageProvider.GetImageSource(SmallImage.Archiver);
              }
            }
          }
          else if (Define.GlobalTypes.IsAccessPointGroup(entity.Type) ||
                   (
                     entity.Type == EntityType.Door ||
                     entity.Type == EntityType.MobileCredential ||
                     entity.Type == EntityType.CardholderGroup ||
                     entity.Type == EntityType.IntrusionDetectionUnit ||
                     entity.Type == EntityType.IntrusionDetectionArea ||
                     entity.Type == EntityType.IntrusionDetectionDevice ||
                     entity.Type == EntityType.Role))
          {
            oEntityNode.Foreground = (entity.Running) ? Brushes.White : Brushes.Red;
          }
          else if (entity.Type == EntityType.Credential)
          {
            oEntityNode.Foreground = ((entity as IBOCredential).AccessStatus == AccessStatus.Granted)
                ? Brushes.White
                : Brushes.Gray;
          }
          else if (entity.Type == EntityType.Cardholder || entity.Type == EntityType.GlobalCardholder)
          {
            var oCardholder = entity as IBOCardholder;
            oEntityNode.Foreground = (oCardholder.AccessStatus == AccessStatus.Granted)
                                     ? Brushes.White
                                     : Brushes.Gray;
          }
          else if (entity.Type == EntityType.AccessPoint)
          {
            // Access points assigned to an elevator or door are relabelled and navigate to that
            // elevator or door instead; the elevator is checked first. Example: door Lobby and
            // node text X give "Lobby (<string 4216> X)"; if the door is not loaded the leading
            // space is trimmed, giving "(<string 4216> X)".
            var accessPointEntity = entity as IBOAccessPoint;
            if (accessPointEntity != null)
            {
              if (accessPointEntity.Elevator != Guid.Empty)
              {
                string strAssigned = string.Empty;
                IBOElevator elevatorEntity = Proxy.EntityManager.GetEntity<IBOElevator>(accessPointEntity.Elevator);
                if (elevatorEntity != null)
                {
                  strAssigned += elevatorEntity.Name;
                }
                strAssigned = String.Format("{0} ({1} {2})", strAssigned,
                                            TLanguage.GetString(4206),
                                            oEntityNode.Text).Trim();
                oEntityNode.Text = strAssigned;
                oEntityNode.OverrideGotoEntityGuid = accessPointEntity.Elevator;
              }
              else if (accessPointEntity.Door != Guid.Empty)
              {
                string strAssigned = string.Empty;
                IBODoor oEntry = Proxy.EntityManager.GetEntity<IBODoor>(accessPointEntity.Door);
                if (oEntry != null)
                {
                  strAssigned += oEntry.Name;
                }
                strAssigned = String.Format("{0} ({1} {2})", strAssigned,
                                            TLanguage.GetString(4216),
                                            oEntityNode.Text).Trim();
                oEntityNode.Text = strAssigned;
                oEntityNode.OverrideGotoEntityGuid = accessPointEntity.Door;
              }
            }
          }
          else if (entity.Type == EntityType.Route)
          {
            // A route is labelled with the network at its far end: EndPoint2 when EndPoint1 is the
            // current entity, otherwise EndPoint1. If that network is not loaded the route keeps
            // its own name.
            var guidEntity = CurrentEntity.EntityGuid;
            var route = entity as IBORoute;
            if (route != null)
            {
              IBONetwork oNetwork;
              if (route.EndPoint1 == guidEntity)
              {
                oNetwork = Proxy.EntityManager.GetEntity<IBONetwork>(route.EndPoint2);
              }
              else
              {
                oNetwork = Proxy.EntityManager.GetEntity<IBONetwork>(route.EndPoint1);
              }

              if (oNetwork != null)
              {
                oEntityNode.Text = oNetwork.Name;
              }
            }
          }

          // Include the additionnal label to some nodes
          if (m_nodesAditionnalText.ContainsKey(entity.EntityGuid))
          {
            // Appended after any type-specific relabelling, e.g. node text Main with extra text
            // [A] becomes "Main [A]".
            oEntityNode.Text = String.Format("{0} {1}", oEntityNode.Text, m_nodesAditionnalText[entity.EntityGuid]);
          }

          // Register the node to the guid, in case we need to update it later
          lock (m_oSyncLock)
          {
            // If the object was disposed, the whole pass stops: no nodes are added and
            // PopulationCompleted is not raised.
            if (m_fDisposed)
            {
              return;
            }

            // Each new node is appended to the entity's list so later invalidation and removal
            // events find it.
            List<EntityDrillDownTreeNode> monitoredEntities =
                (List<EntityDrillDownTreeNode>)m_htMonitoredEntities[entity.EntityGuid];
            if (monitoredEntities == null)
            {
              monitoredEntities = new List<EntityDrillDownTreeNode>();
              m_htMonitoredEntities.Add(entity.EntityGuid, monitoredEntities);
            }
            monitoredEntities.Add(oEntityNode);
          }
        }

        // Sorting works on an array copy; the order comes from QuickSorter.
        var arrSortedTreeItems = new EntityDrillDownTreeNode[nodes.Count];
        nodes.CopyTo(arrSortedTreeItems);
        m_oQuickSorter.Sort(arrSortedTreeItems);

        AddCategoryChildNode(guidCategory, arrSortedTreeItems);
      };

      Dispatcher.BeginInvoke(action);
    }

    /// <summary>
    /// In the base class only the partition category is handled; other categories return false,
    /// which makes Insert end the edit started here.
    /// </summary>
    protected virtual bool InsertSpecific(CategoryDrillDownTreeNode oCatNode, List<Guid> lstSelectedValues)
    {
      if (CurrentEntity == null)
      {
        return false;
      }

      // Need to re-attach entities in modification mode
      BeginEdit(CurrentEntity);
      bool fModified = false;

      if (oCatNode.Category.Equals(m_guidPartitionCategory))
      {
        List<IBOPartition> partitions = new List<IBOPartition>();
        foreach (var selectedValue in lstSelectedValues)
        {
          IBOPartition partition = Proxy.EntityManager.GetEntity<IBOPartition>(selectedValue);
          if (partition != null)
          {
            // The service is fetched for each selected partition; without it no partition
            // qualifies and the method returns false.
            var configService = Workspace.Services.Get<IConfigurationService>();
            if (configService != null)
            {
              // Check whether the logged on user can add the entity, i.e. the edited entity, to the specified partition
              if (configService.CanAlterEntitiesInPartition(Proxy.CurrentUserGuid, new List<IBOEntity> { CurrentEntity }, partition, true))
              {
                partitions.Add(partition);
              }
            }
          }
        }

        if (partitions.Count == 0)
        {
          return false;
        }

        var entities = new List<Guid>();

        List<Guid> areas = new List<Guid>();
        List<Guid> roles = new List<Guid>();
        // Areas, and roles whose type has partition-related children, can carry their children
        // into the new partitions, so the user is asked first.
        if (CurrentEntity is IBOArea)
        {
          areas.Add(CurrentEntity.EntityGuid);
        }
        else if (CurrentEntity is IBORole && 
                 Define.GlobalTypes.RolesWithPartitionRelatedChildren.Contains(((IBORole)CurrentEntity).RoleType))
        {
          roles.Add(CurrentEntity.EntityGuid);
        }

        bool waiting = false;
        EmoWaitingDlg waitingDlg = null;

        if (areas.Count > 0 || roles.Count > 0)
        {
          var result = EmoMessageBox.Show(TLanguage.GetString(9200), string.Empty, TLanguage.GetString(9201), TLanguage.GetString(1967), TLanguage.GetString(9202),
              EmoMessageBoxImage.Question,
              EmoMessageBoxInput.YesNoCancel);
          // Cancel returns false before any change; Yes expands children in the background; No
          // adds only the current entity.
          if (result.Input == EmoMessageBoxInput.Cancel)
          {
            return false;
          }
          else if (result.Input == EmoMessageBoxInput.Yes)
          {
            waiting = true;
            waitingDlg = new EmoWaitingDlg(TLanguage.GetString(9324));

            // Captured on the calling thread so continuations that touch the waiting dialog and
            // fModified run there; FromCurrentSynchronizationContext throws
            // InvalidOperationException when the thread has no synchronization context.
            var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            var expandChildrenTask = Task<List<Guid>>.Factory.StartNew(() => EntityRelation.ExpandChildrenForAdding(Proxy, areas, roles));

            // This continuation runs on the default scheduler. On failure it posts a reset of the
            // waiting dialog to the UI thread and stops; on success it adds the current entity to
            // the expanded list and runs AddChildrenExpanded in a second task whose continuation,
            // on the UI scheduler, records the result and ends the waiting state.
            expandChildrenTask.ContinueWith((x) =>
            {
              if (x.IsFaulted)
              {
                GlobalLogManager.GetClassLogger(GetType()).Warning?.Trace(x.Exception, "ExpandChildrenForAdding failed");
                Task.Factory.StartNew(() =>
                {
                  waitingDlg.IsWaiting = false;
                  waitingDlg.WaitingMessages.Clear();
                }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
                return;
              }

              var entitiesAndChildren = expandChildrenTask.Result;
              entitiesAndChildren.Add(CurrentEntity.EntityGuid);
              Task<bool> task = Task.Factory.StartNew(() => EntityRelation.AddChildrenExpanded(Proxy, entitiesAndChildren, partitions));
              task.ContinueWith(y =>
              {
                fModified = !y.IsFaulted && y.Result;
                waitingDlg.IsWaiting = false;
                waitingDlg.WaitingMessages.Clear();
              }, uiScheduler);
            });
          }
          else if (result.Input == EmoMessageBoxInput.No)
          {
            entities = new List<Guid> { CurrentEntity.EntityGuid };
          }
        }
        else
        {
          entities = new List<Guid> { CurrentEntity.EntityGuid };
        }

        // The waiting dialog is owned by the active monitor window; the value returned is whatever
        // fModified holds when ShowDialogIfNeeded returns.
        if (waiting)
        {
          waitingDlg.Owner = Workspace.ActiveMonitor.Window;
          waitingDlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
          waitingDlg.ShowDialogIfNeeded();
        }
        else
        {
          // Synchronous path: only the current entity is added to the selected partitions.
          fModified = EntityRelation.AddChildrenExpanded(Proxy, entities, partitions);
        }
      }

      return fModified;
    }

    protected bool IsCategoryPopulated(Guid categoryGuid)
    {
      CategoryDrillDownTreeNode category;
      // False for an unknown category; true means population was triggered by an expansion, not
      // that it has finished.
      return m_categories.TryGetValue(categoryGuid, out category) && category.IsCategoryPopulated;
    }

    /// <summary>
    /// Runs on a pool thread. Collects the current entity plus, for access point groups, the child
    /// access points whose type matches the group: Entry for access area groups, Unlock for unlock
    /// schedule groups, Lock for lock schedule groups. Only entities whose GetEvent2Action returns
    /// true get an entry.
    /// </summary>
    protected virtual void PopulateActions(object o)
    {
      var entities = new List<Guid>();
      var actions = new Dictionary<IBOEntity, IList<IActionEventInfo>>();
      if (CurrentEntity != null)
      {
        entities.Add(CurrentEntity.EntityGuid);
      }

      var currentGroup = CurrentEntity as IBOAccessPointGroup;
      if (currentGroup != null)
      {
        foreach (var accessPointGuid in currentGroup.Children)
        {
          var accessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);
          if (accessPoint != null)
          {
            if ((currentGroup.Type == EntityType.AccessAreaGroup && accessPoint.AccessPointType == AccessPointType.Entry) ||
                (currentGroup.Type == EntityType.UnlockScheduleGroup && accessPoint.AccessPointType == AccessPointType.Unlock) ||
                (currentGroup.Type == EntityType.LockScheduleGroup && accessPoint.AccessPointType == AccessPointType.Lock))
            {
              entities.Add(accessPoint.EntityGuid);
            }
          }
        }
      }

      // Event-to-action data is prefetched for all collected entities before reading actions from
      // each one.
      PrefetchHelper.PrefetchEntitiesStandard(Proxy, entities, ValidFlags.Events2ActionData);
      foreach (var eKey in entities)
      {
        IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(eKey);
        if (entity != null && (entity.GetEvent2Action(true, out Collection<IActionEventInfo> actionList)))
        {
          actions.Add(entity, new List<IActionEventInfo>(actionList));
        }
      }

      InsertInTree(actions, (Guid)o);
    }

    /// <summary>
    /// Declared async void because it must match the WaitCallback signature used by
    /// RegisterCategory. Any failure of the query, including a missing result, ends with an empty
    /// list, so the category shows its empty placeholder.
    /// </summary>
    protected virtual async void PopulateAutomations(object o)
    {
      var query = new AutomationQuery();

      if (CurrentEntity != null)
      {
        query.SourceEntities.Add(CurrentEntity.EntityGuid);
      }

      IList<Guid> automations = null;
      try
      {
        var results = await Proxy.EventManager.QueryAutomationAsync(query);
        automations = results?.Results;
      }
      catch
      {
        // Ignore error, we just leave it empty
      }

      InsertInTree(automations ?? new List<Guid>(), (Guid)o);
    }

    /// <summary>
    /// Shows the master role that owns the current entity, or nothing when there is no owner or the
    /// master role is Guid.Empty.
    /// </summary>
    protected virtual void PopulateExternalSystem(object o)
    {
      var guids = new List<Guid>();
      if ((CurrentEntity.Owners != null) && (CurrentEntity.Owners.MasterRole != Guid.Empty))
      {
        guids.Add(CurrentEntity.Owners.MasterRole);
      }

      InsertInTree(guids, (Guid)o);
    }

    /// <summary>
    /// Lists the partitions the current entity belongs to; CurrentEntity must be non-null.
    /// </summary>
    protected virtual void PopulatePartition(object o)
    {
      List<Guid> guids = CurrentEntity.Partitions;
      InsertInTree(guids, (Guid)o);
    }

    protected Guid RegisterCategory(string sNodeText, EntityType eType, WaitCallback threadProc)
    {
      // Chains to the EntityTypeData overload with no type filter, so the category is created
      // without CanInsertChildren.
      return RegisterCategory(sNodeText, new EntityTypeData(eType), threadProc);
    }

    protected Guid RegisterCategory(string sNodeText, EntityTypeData eType, WaitCallback threadProc)
    {
      return RegisterCategory(sNodeText, eType, threadProc, (IEntityTypeCollectionData)null);
    }

    protected Guid RegisterCategory(string sNodeText, EntityType eType, WaitCallback threadProc, params EntityType[] arrEntityFilter)
    {
      return RegisterCategory(sNodeText, new EntityTypeData(eType), threadProc, arrEntityFilter);
    }

    protected Guid RegisterCategory(string sNodeText, EntityTypeData eType, WaitCallback threadProc, params EntityType[] arrEntityFilter)
    {
      // A null filter array becomes a null collection; an empty array stays an empty collection,
      // and both give a category without CanInsertChildren.
      return RegisterCategory(sNodeText, eType, threadProc, arrEntityFilter == null ? null : new EntityTypeCollectionData(arrEntityFilter));
    }

    protected Guid RegisterCategory(string sNodeText, EntityTypeData eType, WaitCallback threadProc, IEntityTypeCollectionData entityTypes)
    {
      Guid guidCategory = Guid.Empty;
      // Returns Guid.Empty without registering when the user may not see the type, or for a
      // Partition category while HasMultiplePartitions is false; callers store that Guid.Empty in
      // their category field.
      if (!Proxy.SecurityManager.IsEntityTypeDisplayed(eType.Type) ||
          eType.Type == EntityType.Partition && !HasMultiplePartitions)
      {
        return Guid.Empty;
      }

      lock (m_oSyncLock)
      {
        if (!m_fDisposed)
        {
          // CanInsertChildren is true only with a non-empty type filter: the partition
          // registration passes two Partition filters, a count of 2, so it allows inserts.
          var tpNode = new CategoryDrillDownTreeNode(sNodeText, eType, entityTypes != null && entityTypes.Count > 0, eType.GetSmallImageSource(Proxy))
          {ThreadProc = threadProc};

          guidCategory = tpNode.Category;

          m_categories.Add(tpNode.Category, tpNode);

          // The loading placeholder shows until population replaces the items and makes the node
          // expandable before any child exists.
          tpNode.Items.Add(new LoadingDrillDownTreeNode());

          if (entityTypes != null)
          {
            // The filter replaces the node's EntityTypes, which GetSelectedEntityTypeFilter hands
            // to the search dialog.
            tpNode.EntityTypes.Clear();
            tpNode.EntityTypes.AddRange(entityTypes);
          }
        }
      }

      return guidCategory;
    }

    protected Guid RegisterCategory(string sNodeText, SmallImage image, WaitCallback threadProc)
    {
      return RegisterCategory(sNodeText, image, threadProc, false);
    }

    /// <summary>
    /// The image-based overloads skip the security and partition checks; insertability comes only
    /// from canInsertChildren, and Guid.Empty is returned only after disposal.
    /// </summary>
    protected Guid RegisterCategory(string sNodeText, SmallImage image, WaitCallback threadProc, bool canInsertChildren)
    {
      Guid guidCategory = Guid.Empty;

      lock (m_oSyncLock)
      {
        if (!m_fDisposed)
        {
          var tpNode = new CategoryDrillDownTreeNode(sNodeText, image, canInsertChildren) {ThreadProc = threadProc};

          guidCategory = tpNode.Category;

          m_categories.Add(tpNode.Category, tpNode);

          tpNode.Items.Add(new LoadingDrillDownTreeNode());
        }
      }

      return guidCategory;
    }

    /// <summary>
    /// Runs before RegisterStaticCategoryNodes inside GetCategoryNodes, under m_oSyncLock;
    /// RegisterCategory takes the same lock again, which Monitor allows on the same thread.
    /// </summary>
    protected virtual void RegisterCustomCategoryNodes()
    {
    }

    protected virtual void RegisterStaticCategoryNodes()
    {
      // The actions category appears for entity types that support actions unless unified rules
      // are on and the rules service turns actions off; the automations category appears only with
      // unified rules.
      if (Define.GlobalTypes.SupportActionsEntityTypes.Contains(CurrentEntity.Type))
      {
        var unifiedRuleFlags = Proxy.FeatureFlagManager.GetCategory<PlatformUIFeatureFlags.UnifiedRulesFlags>();

        // A missing unified-rules flag category counts as disabled.
        bool unifiedRules = unifiedRuleFlags?.UnifiedRules ?? false;
        bool showActions = true;
        if (unifiedRules)
        {
          var service = Workspace.Services.Get<IUnifiedRulesService>();
          if (service != null)
          {
            showActions = service.ShowActions;
          }
        }

        if (showActions)
        {
          // Create the Action category, only available to entities that supports actions
          m_guidActionsCategory = RegisterCategory(TLanguage.GetString(358), SmallImage.Action, PopulateActions, true);
        }

        // Map Unified Rules flag to automation "legacy" menu.
        if (unifiedRules)
        {
          m_guidAutomationCategory = RegisterCategory(TLanguage.GetString(17704), SmallImage.Automation, PopulateAutomations);
          // The tooltip is set only if the category was actually registered.
          if (m_categories.TryGetValue(m_guidAutomationCategory, out CategoryDrillDownTreeNode automationNode))
          {
            automationNode.ToolTip = TLanguage.GetString(18587);
          }
        }
      }

      // Imported entities get a read-only role category showing their owning master role.
      if (CurrentEntity.IsImportedFromExternalSystem)
      {
        m_guidRoleCategory = RegisterCategory(TLanguage.GetString(1495), EntityType.Role, PopulateExternalSystem,
                                              EntityType.Role);
      }

      // Create the Partition category, associated with the entity
      var entityDefinition = Define.GlobalTypes.GetEntityDefinition(CurrentEntity.Type);
      // Securable entities get a partition category, except the system and root partitions
      // themselves and actions; GetEntityDefinition must return a definition for the current type.
      if (entityDefinition.IsSecurable &&
          CurrentEntity.EntityGuid != Guids.SystemPartition &&
          CurrentEntity.EntityGuid != Guids.RootPartition &&
          CurrentEntity.Type != EntityType.Action)
      {
        m_guidPartitionCategory = RegisterCategory(TLanguage.GetString(633), EntityType.Partition, PopulatePartition, EntityType.Partition, EntityType.Partition);
      }
    }

    /// <summary>
    /// Mirrors InsertSpecific for removal from the partition category only; nodes under any other
    /// category return false. Unlike insertion, every role, not only roles with partition-related
    /// children, triggers the question about children.
    /// </summary>
    protected virtual bool RemoveSpecific(EntityDrillDownTreeNode entityDrillDownTreeNode)
    {
      if (CurrentEntity == null)
      {
        return false;
      }

      // Need to re-attach entities in modification mode
      BeginEdit(CurrentEntity);
      bool fModified = false;

      var oParentTreeItem = entityDrillDownTreeNode.Parent as CategoryDrillDownTreeNode;
      if (oParentTreeItem != null)
      {
        if (oParentTreeItem.Category.Equals(m_guidPartitionCategory))
        {
          var partitions = new List<IBOPartition>();
          var oItemPartition = Proxy.EntityManager.GetEntity<IBOPartition>(entityDrillDownTreeNode.EntityGuid);
          if (oItemPartition != null)
          {
            var configService = Workspace.Services.Get<IConfigurationService>();
            if (configService != null)
            {
              // Check whether the logged on user can remove the entity, i.e. the edited entity, from the specified
              // partition
              if (configService.CanAlterEntitiesInPartition(Proxy.CurrentUserGuid, new List<IBOEntity> { CurrentEntity }, oItemPartition, false))
              {
                partitions.Add(oItemPartition);
              }
            }
          }

          // No partition passed CanAlterEntitiesInPartition, so nothing is removed and false is
          // returned.
          if (partitions.Count == 0)
          {
            //nothing to do. Current user has contradictory privileges.
            return false;
          }

          // A HashSet keeps each guid once when children are removed along with the current
          // entity.
          var entitiesAndChildren = new HashSet<Guid>();
          var areas = new List<Guid>();
          var roles = new List<Guid>();
          if (CurrentEntity is IBOArea)
          {
            areas.Add(CurrentEntity.EntityGuid);
          }
          else if (CurrentEntity is IBORole)
          {
            roles.Add(CurrentEntity.EntityGuid);
          }

          bool waiting = false;
          EmoWaitingDlg waitingDlg = null;

          if (areas.Count > 0 || roles.Count > 0)
          {
            var result = EmoMessageBox.Show(TLanguage.GetString(9203), string.Empty, TLanguage.GetString(9204), TLanguage.GetString(1967), TLanguage.GetString(9205),
              EmoMessageBoxImage.Question,
              EmoMessageBoxInput.YesNoCancel);
            if (result.Input == EmoMessageBoxInput.Cancel)
            {
              return false;
            }
            else if (result.Input == EmoMessageBoxInput.Yes)
            {
              waiting = true;
              waitingDlg = new EmoWaitingDlg(TLanguage.GetString(9327));

              var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
              var expandChildrenTask = Task<HashSet<Guid>>.Factory.StartNew(() => EntityRelation.ExpandChildrenForRemoving(Proxy, areas, roles));

              // As on insertion, this runs off the UI thread. Updates to the waiting dialog and
              // fModified are marshalled back through uiScheduler.
              expandChildrenTask.ContinueWith((x) =>
              {
                if (x.IsFaulted)
                {
                  GlobalLogManager.GetClassLogger(GetType()).Warning?.Trace(x.Exception, "ExpandChildrenForRemoving failed");
                  Task.Factory.StartNew(() =>
                  {
                    waitingDlg.IsWaiting = false;
                    waitingDlg.WaitingMessages.Clear();
                  }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
                  return;
                }

                // The current entity is added to the expanded set so it leaves the partition
                // together with its children.
                expandChildrenTask.Result.Add(CurrentEntity.EntityGuid);
                Task<bool> task = Task.Factory.StartNew(() => EntityRelation.RemoveChildrenExpanded(Proxy, expandChildrenTask.Result, partitions));
                task.ContinueWith(y =>
                {
                  fModified = !y.IsFaulted && y.Result;
                  waitingDlg.IsWaiting = false;
                  waitingDlg.WaitingMessages.Clear();
                }, uiScheduler);
              });
            }
            else if (result.Input == EmoMessageBoxInput.No)
            {
              entitiesAndChildren = new HashSet<Guid> { CurrentEntity.EntityGuid };
            }
          }
          else
          {
            entitiesAndChildren = new HashSet<Guid> { CurrentEntity.EntityGuid };
          }

          if (waiting)
          {
            waitingDlg.Owner = Workspace.ActiveMonitor.Window;
            waitingDlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            waitingDlg.ShowDialogIfNeeded();
          }
          else
          {
            // Synchronous path: only the current entity is removed from the partition.
            fModified = EntityRelation.RemoveChildrenExpanded(Proxy, entitiesAndChildren, partitions);
          }
        }
      }

      return fModified;
    }

    protected void RenameCategory(Guid categoryGuid, string text)
    {
      CategoryDrillDownTreeNode category;
      // An unknown category guid is ignored.
      if (m_categories.TryGetValue(categoryGuid, out category))
      {
        category.Text = text;
      }
    }

    /// <summary>
    /// Finds the partitions in which the user may change the current entity: Edit access is
    /// required, lowered to Display when the user holds EditPartitionMemberships. The level maps to
    /// a privilege through the custom entity type descriptor, or the default one when it is null,
    /// or else through the first EntityTypeAccessAttribute with that level; with no match
    /// Privilege.None is used. Without a workspace the list is empty.
    /// </summary>
    protected virtual IList<Guid> RetrieveAllowedPartitions()
    {
      IList<Guid> rlt = new List<Guid>();
      if (Workspace != null)
      {
        Privilege privilege = Privilege.None;
        EntityAccessLevel level = EntityAccessLevel.Edit;
        if (Proxy.SecurityManager.IsPrivilegeGranted(Privilege.EditPartitionMemberships))
        {
          level = EntityAccessLevel.Display;
        }

        var customEntity = CurrentEntity as IBOCustomEntity;
        if (customEntity != null)
        {
          CustomEntityTypeDescriptor type = customEntity.TypeDescriptor ?? CustomEntityTypeDescriptor.Default;
          privilege = type.GetAccessPrivilege(level);
        }
        else
        {
          EntityTypeAccessAttribute[] accessAttributes = CurrentEntity.Type.GetFieldAttributes<EntityTypeAccessAttribute>();
          foreach (EntityTypeAccessAttribute attr in accessAttributes)
          {
            if (attr.AccessLevel == level)
            {
              privilege = attr.RequiredPrivilege;
              break;
            }
          }
        }

        rlt = GetAllowedPartitions(privilege);
      }
      return rlt;
    }

    // Return a List of all Guid of the partitions for which the Logged on user has 
    // the requiredPrivilege to edit an entity
    protected IList<Guid> GetAllowedPartitions(Privilege requiredPrivilege)
    {
      IList<Guid> rlt = new List<Guid>();
      ICollection<Guid> guidPartitions;
      // A null result from the privilege lookup gives an empty list rather than null, which
      // BeforeInsertQueryLaunched relies on when it checks Count.
      Workspace.Privileges.GetPartitionsWithPrivilege(requiredPrivilege, out guidPartitions);
      if (guidPartitions != null)
      {
        rlt = guidPartitions.ToList();
      }
      return rlt;
    }

    private void UpdateHasMultiplePartitions()
    {
      // Without a system configuration the previous value is kept, which is false until it is
      // first computed.
      if (Proxy.EntityManager.SystemConfiguration == null)
        return;
      // True only when at least one root partition exists and the feature with this id is
      // available.
      HasMultiplePartitions = Proxy.EntityManager.SystemConfiguration.RootPartitions.Count > 0 &&
                              FeatureAvailabilityManager.Instance.IsAvailable("9260e773-4d06-4778-99e6-a638b2e4e6e1");
    }

  }
}
