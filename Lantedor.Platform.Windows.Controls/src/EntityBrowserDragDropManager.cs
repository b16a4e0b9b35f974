/*
 * Manages dragging and dropping entities within an entity browser control. It hooks the browser's
 * drag events and, on each pointer move, decides whether the dragged items may be moved or copied
 * onto the item under the pointer. It highlights valid targets, flags targets refused for lack of
 * privilege, and auto-scrolls near the list edges. A table of relation objects, keyed by entity
 * type, decides whether a child may be added to, copied to or removed from a parent of that type.
 * On drop it prefetches the involved entities, puts every touched entity into edit mode, applies
 * add and remove changes through those relations, then saves on a background task behind a waiting
 * dialog, rolling back on failure. Initialize must run before any drag, and Dispose removes the
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.DSProxy.BO;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Windows.Data.EntityRelations;
using Lantedor.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.Status;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
	/// This class handles all drag and drop logic of entity browser.
	/// </summary>
	/// <remarks>This class needs to be disposed to unsubscribe all events.</remarks>
	public sealed class EntityBrowserDragDropManager : IDisposable
	{
		/// <summary>
		/// Relation handlers keyed by the type of the parent or destination entity; a type missing
		/// here can neither receive nor give up children through drag and drop.
		/// </summary>
		private readonly Dictionary<EntityType, EntityRelation> m_managers = new Dictionary<EntityType, EntityRelation>();

		/// <summary>
		/// Vertical distance scrolled for each drag-over event that lands in a scroll zone.
		/// </summary>
		private const double ScrollOffset = 3;
		/// <summary>
		/// Height of the top scroll zone, and the base height of the bottom zone before the
		/// horizontal scroll bar's height is added.
		/// </summary>
		private const double ScrollTolerance = 10;
		/// <summary>
		/// The single item currently highlighted as drop target, changed only through
		/// HighlightItem.
		/// </summary>
		private BrowserItem m_dropDestinationItem;
		private EntityBrowser m_entityBrowser;
		/// <summary>
		/// Found after the browser loads; while the list box or scroll viewer is null, drag-over
		/// skips auto-scrolling.
		/// </summary>
		private ListBox m_listBox;
		private ScrollViewer m_scrollViewer;

		/// <summary>
		/// Taken from the workspace in Initialize; every entity lookup, query, save and rollback
		/// goes through its entity manager.
		/// </summary>
		private IDatastoreProxy Proxy { get; set; }
		private IWorkspace Workspace { get; set; }
		/// <summary>
		/// May stay null, in which case a drop skips ending the page's pending modifications.
		/// </summary>
		private IConfigurationPage m_page;

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Only detaches the event handlers; the relation table and cached controls are kept.
			UnsubscribeEntityBrowser();
		}
		#endregion

		/// <summary>
		/// The single item currently flagged as lacking privilege, changed only through
		/// SetIsLackingPrivilegeToDrop.
		/// </summary>
		private BrowserItem m_lastDraggedOverItem;

		/// <summary>
		/// Called when an entity is dragged over the entity browser.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		private void OnEntityBrowserEntityDragEnter(object sender, EntityDragEnterEventArgs e)
		{
			ProcessDragEvent(e);
		}

		/// <summary>
		/// Called when an entity is not dragged over the entity browser anymore.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnEntityBrowserEntityDragLeave(object sender, EventArgs e)
		{
			// Clearing both markers here leaves no stale highlight or privilege flag once the
			// pointer leaves the browser.
			SetIsLackingPrivilegeToDrop(null);
			HighlightItem(null);
		}

		/// <summary>
		/// Called when an entity is dragged over the entities browser.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		private void OnEntityBrowserEntityDragOver(object sender, EntityDragOverEventArgs e)
		{
			if (m_listBox != null && m_scrollViewer != null)
			{
				// Auto-scroll example: with a list 300 high and a visible horizontal scroll bar 17
				// high, the bottom zone is 10 + 17 = 27, so a pointer Y above 273 scrolls down by
				// 3 and a Y below 10 scrolls up by 3, once per event.
				var pointerPosition = e.GetPosition(m_listBox);

				double bottomScrollZone = ScrollTolerance;
				if (m_scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
				{
					// The horizontal bar covers the bottom of the list, so its height is added to
					// keep the scroll zone above it reachable.
					ScrollBar horizontalScrollbar = m_scrollViewer.Template.FindName("PART_HorizontalScrollBar", m_scrollViewer) as ScrollBar;
					if (horizontalScrollbar != null)
					{
						bottomScrollZone += horizontalScrollbar.ActualHeight;
					}
				}

				if (pointerPosition.Y < ScrollTolerance)
				{
					m_scrollViewer.ScrollToVerticalOffset(m_scrollViewer.VerticalOffset - ScrollOffset);
				}
				else if (pointerPosition.Y > m_listBox.ActualHeight - bottomScrollZone)
				{
					m_scrollViewer.ScrollToVerticalOffset(m_scrollViewer.VerticalOffset + ScrollOffset);
				}
			}

			// Effects are evaluated after scrolling, so the item under the pointer is judged again
			// on every move.
			ProcessDragEvent(e);
		}

		/// <summary>
		/// Called when an entity is dropped onto the entity browser.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		private void OnEntityBrowserEntityDropped(object sender, EntityDroppedEventArgs e)
		{
			ProcessDropEvent(e);
		}

		private void OnEntityBrowserLoaded(object sender, RoutedEventArgs e)
		{
			// The search is posted at ContextIdle priority so it runs after pending layout and
			// rendering work, when the templated ListBox and its ScrollViewer can be found; if no
			// ListBox is found the ScrollViewer stays unset.
			var setupTab = (Action)(() =>
			{
				m_listBox = m_entityBrowser?.FindFirstVisualChildOfType<ListBox>();
				if (m_listBox != null)
				{
					m_scrollViewer = m_listBox.FindFirstVisualChildOfType<ScrollViewer>();
				}
			});
			var d = Dispatcher.CurrentDispatcher;
			d?.BeginInvoke(setupTab, DispatcherPriority.ContextIdle);
		}

		public void Initialize(IWorkspace workspace, IConfigurationPage page, EntityBrowser entityBrowser)
		{
			// Must run only once per instance: Dictionary.Add throws on a second call because the
			// type keys are already present.
			Workspace = workspace;
			Proxy = workspace.Proxy;
			m_page = page;

			m_managers.Add(EntityType.SystemConfiguration, new SystemConfigurationHierarchicalRelation(workspace));
			m_managers.Add(EntityType.Area, new AreaHierarchicalRelation(workspace));
			m_managers.Add(EntityType.Door, new DoorHierarchicalRelation(workspace));
			m_managers.Add(EntityType.AccessPointGroup, new AccessPointGroupHierarchicalRelation(workspace));
			// Default service groups share the access point group relation logic.
			m_managers.Add(EntityType.DefaultServiceGroup, new AccessPointGroupHierarchicalRelation(workspace));
			m_managers.Add(EntityType.IntrusionArea, new IntrusionAreaHierarchicalRelation(workspace));
			m_managers.Add(EntityType.LicensePlateManagementVehicleGroup, new LprUnitHierarchicalRelation(workspace));
			m_managers.Add(EntityType.Partition, new PartitionHierarchicalRelation(workspace));
			m_managers.Add(EntityType.PhysicalName, new NetworkHierarchicalRelation(workspace));
			m_managers.Add(EntityType.AccessControlUnit, new AccessPointHierarchicalRelation(workspace));
			m_managers.Add(EntityType.NetworkDevice, new DeviceHierarchicalRelation(workspace));
			m_managers.Add(EntityType.Usergroup, new UserGroupHierarchicalRelation(workspace));
			m_managers.Add(EntityType.Cardholder, new CardholderHierarchicalRelation(workspace));
			m_managers.Add(EntityType.CardholderGroup, new CardholderGroupHierarchicalRelation(workspace));
			m_managers.Add(EntityType.ParkingZone, new ParkingZoneHierarchicalRelation(workspace));
			m_managers.Add(EntityType.Folder, new FolderHierarchicalRelation(workspace));

			m_managers.Add(EntityType.CustomEntity, new CustomEntityHierarchicalRelation(workspace));
			m_entityBrowser = entityBrowser;
			// Subscribing last means no handler can run before the relation table and browser are
			// set.
			SubscribeEntityBrowser();
		}

		/// <summary>
		/// Returns true if source are not direct child of the destination and destination is not a child of one of the source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="destination">The destination.</param>
		/// <returns></returns>
		private bool ValidateDestination(List<BrowserItem> source, BrowserItem destination)
		{
			// A drop with no target item is never valid.
			if (destination == null)
				return false;

			// Verify destination is not a source.
			if (source.Any(x => x.Guid == destination.Guid))
			{
				return false;
			}

			// Verify destination is not a child of one of the source.
			BrowserItem parent;
			// Walks the browser tree upward so an item cannot be dropped inside its own subtree.
			for (parent = destination.Parent; parent != null; parent = parent.Parent)
			{
				if (source.Select(sourceItem => sourceItem.Guid).Contains(parent.Guid))
					return false;
			}

			// Items without an entity pass on the browser-tree checks alone.
			IBOEntity destinationEntity = destination.Entity;
			if (destinationEntity == null)
				return true;

			List<Guid> parents = new List<Guid>();
			// The data model's own ancestors are checked next, since they can differ from the
			// displayed tree; hierarchical types use their hierarchical parent chain and other
			// types all their parents.
			if (GlobalTypes.HierarchichalEntityTypes.Contains(destinationEntity.Type))
				destinationEntity.GetAllHierarchicalParents(ref parents);
			else
				destinationEntity.GetAllParents(ref parents, true);

			return source.Any(browserItem => parents.Contains(browserItem.Guid)) == false;
		}

		private DragDropEffects EvaluateAllowedEffects(EntityDragDropEventArgs e)
		{
			var allowedEffect = DragDropEffects.None;
			// With no destination or no source items, the result is None and the privilege marker
			// is left untouched.
			if (e.Destination != null && e.SourceItems != null && e.SourceItems.Count > 0)
			{
				bool isControlKeyDown = (e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey;

				bool add = true;
				bool copy = true;
				bool remove = true;

				bool lackingPrivilegeForPartitionMove = false;
				bool lackingPrivilegeForCopy = false;
				bool lackingPrivilegeForNonSyncReaderToSyncController = false;
				// Each flag stays true only when every source item supports the operation. The
				// privilege out values are overwritten on each pass, so after the loop they hold
				// the last item's result.
				foreach (var source in e.SourceItems)
				{
					add &= SupportsAdd(source, e.Destination, out lackingPrivilegeForPartitionMove);
					copy &= SupportsCopy(source, e.Destination, out lackingPrivilegeForCopy);
					remove &= SupportsRemove(source, e.Destination);
				}

				var entities = e.SourceItems.Select(source => Proxy.EntityManager.GetEntity<IBOEntity>(source.Guid));
				var parent = Proxy.EntityManager.GetEntity<IBOEntity>(e.Destination.Guid);
				// True only when every source is an unsynchronized reader and the destination is a
				// synchronized door; SourceItems is non-empty here, so All is not vacuously true.
				lackingPrivilegeForNonSyncReaderToSyncController = entities.All(child => !child.Synchronised && parent.Type == EntityType.Door && child.Type == EntityType.Reader && parent.Synchronised);

				// Precedence: the reader case forces Copy whatever keys are held; otherwise Move
				// when add and remove both hold and Ctrl is up; otherwise Copy when copy holds and
				// Ctrl is down. Example: add, remove and copy all true with Ctrl down gives Copy,
				// and the same with Ctrl up gives Move.
				if (add && remove && lackingPrivilegeForNonSyncReaderToSyncController)
				{
					allowedEffect |= DragDropEffects.Copy;
				}
				else if (add && remove && !isControlKeyDown)
				{
					allowedEffect |= DragDropEffects.Move;
				}
				else if (copy && isControlKeyDown)
				{
					allowedEffect |= DragDropEffects.Copy;
				}

				// remove previous entity with insufficient privilege
				if (allowedEffect != DragDropEffects.None)
				{
					SetIsLackingPrivilegeToDrop(null);
				}
				// set entity with insufficient privilege on it
				else if (lackingPrivilegeForPartitionMove || lackingPrivilegeForCopy)
				{
					SetIsLackingPrivilegeToDrop(e.Destination);
				}
			}
			return allowedEffect;
		}

		private bool SupportsAdd(BrowserItem source, BrowserItem destination, out bool insufficientPrivilege)
		{
			// Dropping onto the current parent adds nothing. The relation also receives the
			// source's current parent and the destination's specific partition, and reports
			// through insufficientPrivilege whether a refusal came from missing rights.
			if (destination != source.Parent && m_managers.ContainsKey(destination.Type))
			{
				EntityRelation relation = m_managers[destination.Type];
				if (relation.SupportedTypes.Contains(source.Type))
					return relation.SupportsAdd(destination.Entity, source.Entity, source.Parent?.Entity, destination.SpecificPartition, out insufficientPrivilege);
			}
			insufficientPrivilege = false;
			return false;
		}

		private bool SupportsCopy(BrowserItem source, BrowserItem destination, out bool insufficientPrivilege)
		{
			// Unlike add, top-level items with no parent can never be copied.
			if (source.Parent != null && destination != source.Parent && m_managers.ContainsKey(destination.Type))
			{
				EntityRelation relation = m_managers[destination.Type];
				if (relation.SupportedTypes.Contains(source.Type))
				{
					// Special case for synced user group (we cannot add sub-groups)
					if (destination.Type == EntityType.Usergroup && destination.Parent != destination)
					{
						// A user group destination is cast to TBOUsergroup; a group under a synced
						// parent refuses copies without flagging a privilege problem.
						TBOUsergroup destGroup = (TBOUsergroup)Proxy.EntityManager.GetEntity<IBOEntity>(destination.Entity.EntityGuid);
						if (destGroup.HasSyncedParent())
						{
							insufficientPrivilege = false;
							return false;
						}
					}
					return relation.SupportsCopy(destination.Entity, source.Entity, destination.SpecificPartition, out insufficientPrivilege);
				}
			}

			insufficientPrivilege = false;
			return false;
		}

		private bool SupportsRemove(BrowserItem source, BrowserItem destination)
		{
			// Top-level items have no parent relation to break, so removal is always allowed for
			// them.
			if (source.Parent == null)
			{
				return true;
			}

			if (destination != source.Parent && m_managers.ContainsKey(destination.Type))
			{
				EntityRelation destinationRelation = m_managers[destination.Type];
				if (destinationRelation.SupportedTypes.Contains(source.Type))
				{
					// Defines if parentItem have a relation manager.
					BrowserItem parentItem = source.Parent;
					// Both ends need a handler: the destination must accept the source type, and
					// the current parent's relation must allow removing it; a parent type without
					// a handler refuses.
					if (m_managers.ContainsKey(parentItem.Type))
					{
						var relation = m_managers[parentItem.Type];
						return relation.SupportsRemove(parentItem.Entity, source.Entity);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Highlights the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		private void HighlightItem(BrowserItem item)
		{
			// Passing the same item again does nothing, so repeated drag-over events do not toggle
			// the flag.
			if (item == m_dropDestinationItem)
			{
				return;
			}

			if (m_dropDestinationItem != null)
			{
				m_dropDestinationItem.IsHighlighted = false;
			}

			m_dropDestinationItem = item;

			if (m_dropDestinationItem != null)
			{
				m_dropDestinationItem.IsHighlighted = true;
			}
		}

		/// <summary>
		/// Called when an item is about to drag, enables dragging operation if the selected items are configurations entities.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="cancel">if set to <c>true</c> [cancel].</param>
		/// <returns></returns>
		private object OnEntityBrowserBeforeDrag(object source, out bool cancel)
		{
			// Dragging is cancelled when the provider is missing or does not support it, and for
			// any source that is neither an item nor a list of items.
			if (m_entityBrowser.Provider != null && m_entityBrowser.Provider.SupportsDragDrop)
			{
				if (source is BrowserItem)
				{
					var selectedItem = (BrowserItem)source;
					cancel = false;
					return selectedItem;
				}

				if (source is List<BrowserItem>)
				{
					var selectedItems = (List<BrowserItem>)source;
					// A one-item list is unwrapped, so selecting one item yields the same payload
					// whether it arrives as an item or as a list.
					if (selectedItems.Count == 1)
					{
						cancel = false;
						return selectedItems[0];
					}

					cancel = false;
					return selectedItems;
				}
			}

			cancel = true;
			return null;
		}

		/// <summary>
		/// Occurs when the mouse is moved over another target.
		/// </summary>
		/// <param name="e">The event args.</param>
		private void ProcessDragEvent(EntityDragDropEventArgs e)
		{
			// Effects start at None so every early exit rejects the drop; an invalid destination
			// returns before HighlightItem, leaving the previous highlight as it was.
			e.Effects = DragDropEffects.None;
			if (!ValidateDestination(e.SourceItems, e.Destination))
				return;

			BrowserItem newDestinationItem = null;
			e.Effects = EvaluateAllowedEffects(e);
			if (e.Effects != DragDropEffects.None)
				newDestinationItem = e.Destination;

			HighlightItem(newDestinationItem);
		}

		private void ProcessDropEvent(EntityDroppedEventArgs e)
		{
			// Markers are cleared first, so they disappear even when the drop is later abandoned.
			SetIsLackingPrivilegeToDrop(null);

			HighlightItem(null);

			if (m_page != null)
			{
				// A null result abandons the drop, false rolls back pending changes before
				// continuing, and true continues with them; the page is cleared in every case.
				var endModificationResult = m_page.EndModifications();
				m_page.DisplayEntity(Guid.Empty);
				if (endModificationResult == null)
				{
					return;
				}
				if (endModificationResult == false)
				{
					Proxy.EntityManager.Rollback();
				}
			}

			bool modificationsApplied = false;
			var editedEntities = new List<IBOEntity>();

			// The destination entity is fetched through the entity manager; if it is missing,
			// nothing has entered edit mode yet, so nothing needs ending.
			var dstEntity = Proxy.EntityManager.GetEntity<IBOEntity>(e.Destination.Guid);
			var dstType = e.Destination.Type;
			var specificPartition = Proxy.EntityManager.GetEntity<IBOPartition>(e.Destination.SpecificPartition);
			if (dstEntity == null)
				return;

			// Every entity put in edit mode is recorded in editedEntities, so all of them get
			// EndEdit after saving or when nothing changed.
			dstEntity.BeginEdit();
			editedEntities.Add(dstEntity);

			// The partition is edited separately only when it is not the destination itself, so
			// the same entity is not entered twice.
			if (specificPartition != null && specificPartition.EntityGuid != dstEntity.EntityGuid)
			{
				specificPartition.BeginEdit();
				editedEntities.Add(specificPartition);
			}

			// Get SLC for network from host
			var slcGuid = Guids.SystemConfiguration;
			// In the network view, the default network replaces the system configuration as the
			// top-level hierarchical parent used further below.
			if (m_entityBrowser.ViewType == typeof(EntityBrowserNetworkView) || m_entityBrowser.ViewType.IsSubclassOf(typeof(EntityBrowserNetworkView)))
			{
				var sc = Proxy.EntityManager.SystemConfiguration;
				slcGuid = sc.DefaultNetwork;
			}

			// Prefetch loop: pass i asks each relation to add what it needs at depth i, for both
			// the old parent and the destination, and the loop ends on the first pass that adds
			// nothing. For example, if relations request data on passes 0 and 1 only, two queries
			// run and pass 2 breaks out.
			int i = 0;
			while (true)
			{
				var query = new EntityGuidQuery();
				foreach (var source in e.SourceItems)
				{
					IBOEntity srcEntity = source.Entity;
					IBOEntity srcParentEntity = null;
					EntityType srcParentEntityType = 0;
					if (source.Parent == null)
					{
						// A top-level hierarchical item is treated as a child of the system
						// configuration; other top-level items keep a null parent and the default
						// type value.
						if (GlobalTypes.HierarchichalEntityTypes.Contains(source.Entity.Type))
						{
							// Special case for top level hierarchical entity, so we need the system configuration as the parent (for alarms)
							srcParentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(Guids.SystemConfiguration);
							srcParentEntityType = EntityType.SystemConfiguration;
						}
					}
					else
					{
						srcParentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(source.Parent.Guid);
						srcParentEntityType = source.Parent.Type;
					}

					EntityRelation parentRelation;
					if (m_managers.TryGetValue(srcParentEntityType, out parentRelation))
					{
						parentRelation.FillPrefetchQuery(query, srcEntity, srcParentEntity, i);
					}

					EntityRelation destinationRelation;
					if (m_managers.TryGetValue(dstType, out destinationRelation))
					{
						destinationRelation.FillPrefetchQuery(query, srcEntity, dstEntity, i);
					}
				}

				if (query.QueryData.Count <= 0)
					break;

				Proxy.EntityManager.ExecuteEntityQuery(query);
				i++;
			}

			bool? customEntityRelationChoice = null;
			var canCopy = true;
			var canMove = true;
			//Custom entity whose relation can be intepreted in two different ways, let the user chose what he wants to do.
			var entityTypes = e.SourceItems.Select(s => s.Type);

			// Dropping areas, zones or cameras onto a partition asks the user how to read the
			// relation. The left button passes true and the right passes false; the middle cancels
			// by disabling both move and copy. Any other answer leaves the choice unset, and the
			// relations then use their default overloads.
			if (dstEntity.Type == EntityType.Partition
			    && (entityTypes.Contains(EntityType.Area) || entityTypes.Contains(EntityType.Zone)
			        || entityTypes.Contains(EntityType.Camera)))
			{
				var answer = EmoMessageBox.Show(TLanguage.GetString(9089),
					string.Empty,
					TLanguage.GetString(9090),
					TLanguage.GetString(1967),
					TLanguage.GetString(9091), EmoMessageBoxImage.Question);
				if (answer.Input == EmoMessageBoxInput.Middle)
				{
					canMove = canCopy = false;
				}
				else if (answer.Input == EmoMessageBoxInput.Left) //Yes
				{
					customEntityRelationChoice = true;
				}
				else if (answer.Input == EmoMessageBoxInput.Right) //No
				{
					customEntityRelationChoice = false;
				}
			}

			// Each source enters edit mode before the effects are evaluated again; canCopy and
			// canMove are ANDed across items, so once one item refuses an operation, later items
			// cannot use it either.
			foreach (var source in e.SourceItems)
			{
				IBOEntity srcEntity = source.Entity;
				IBOEntity srcParentEntity = null;
				IBOPartition srcSpecificPartition = null;
				EntityType srcParentEntityType = 0;
				if (source.Parent == null)
				{
					if (GlobalTypes.HierarchichalEntityTypes.Contains(source.Entity.Type))
					{
						// Special case for top level hierarchical entity, so we need the system configuration as the parent (for alarms)
						srcParentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(Guids.SystemConfiguration);
						srcParentEntityType = EntityType.SystemConfiguration;
					}
				}
				else
				{
					srcParentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(source.Parent.Guid);
					srcSpecificPartition = Proxy.EntityManager.GetEntity<IBOPartition>(source.Parent.SpecificPartition);
					srcParentEntityType = source.Parent.Type;
				}

				srcEntity.BeginEdit();
				editedEntities.Add(srcEntity);
				e.Effects = EvaluateAllowedEffects(e);

				canCopy &= ((e.Effects & DragDropEffects.Copy) == DragDropEffects.Copy);
				canMove &= ((e.Effects & DragDropEffects.Move) == DragDropEffects.Move);

				// Move adds the child to the destination and then removes it from the old parent
				// when that parent's type has a handler; copy only adds. modificationsApplied
				// records whether any relation call reported a change.
				if (m_managers.ContainsKey(dstType))
				{
					// Move
					if (canMove || canCopy)
					{
						if (canMove)
						{
							if (customEntityRelationChoice.HasValue)
							{
								modificationsApplied |= m_managers[dstType].AddChild(dstEntity, srcEntity, specificPartition, customEntityRelationChoice.Value);
							}
							else
							{
								modificationsApplied |= m_managers[dstType].AddChild(dstEntity, srcEntity, specificPartition);
							}

							if (srcParentEntity != null && m_managers.ContainsKey(srcParentEntityType))
							{
								// The old parent and its specific partition enter edit mode before
								// the removal touches them.
								editedEntities.Add(srcParentEntity);

								srcParentEntity.BeginEdit();

								if (srcSpecificPartition != null)
								{
									editedEntities.Add(srcSpecificPartition);
									srcSpecificPartition.BeginEdit();
								}

								// we need to remove from the source relation.
								if (customEntityRelationChoice.HasValue)
								{
									modificationsApplied |= m_managers[srcParentEntityType].RemoveChild(srcParentEntity, srcEntity, dstEntity, srcSpecificPartition, specificPartition, customEntityRelationChoice.Value);
								}
								else
								{
									modificationsApplied |= m_managers[srcParentEntityType].RemoveChild(srcParentEntity, srcEntity, dstEntity, srcSpecificPartition, specificPartition);
								}
							}
						}
						// This is a copy
						else if (canCopy)
						{
							if (customEntityRelationChoice.HasValue)
							{
								modificationsApplied |= m_managers[dstType].AddChild(dstEntity, srcEntity, specificPartition, customEntityRelationChoice.Value);
							}
							else
							{
								modificationsApplied |= m_managers[dstType].AddChild(dstEntity, srcEntity, specificPartition);
							}
						}
					}

					// Hierarchichal parent is enforced, and it is the first level. We need to update the relation of it's entity type (by assigning the entity guid to it's HierarchicalChildren)
					bool childNeedsHierarchicalParent = srcEntity.HierarchicalParents.Contains(slcGuid);

					// This applies only to a pure copy whose child lists the top-level entity
					// among its hierarchical parents; the child is then added to that entity's
					// hierarchical children.
					if (childNeedsHierarchicalParent && !canMove && canCopy)
					{
						IBOEntity slcEntity = Proxy.EntityManager.GetEntity<IBOEntity>(slcGuid);
						slcEntity?.AddHierarchicalChildren(source.Guid);
					}
				}
			}

			// Update DB.
			if (modificationsApplied)
			{
				// The save runs on a background task while the waiting dialog is shown; the
				// EndEdit continuation runs on the default scheduler, and the dialog-closing
				// continuation runs on the UI context captured here.
				SystemError error = null;
				var waitingDlg = new EmoWaitingDlg(TLanguage.GetString(8537));
				TaskScheduler syncContextScheduler = TaskScheduler.FromCurrentSynchronizationContext();

				var updateTask = Task<bool>.Factory.StartNew(() =>
				{
					var updateSuccess = Proxy.EntityManager.UpdateDS(out error);
					return updateSuccess;
				});

				var endEditTask = updateTask.ContinueWith(x =>
				{
					foreach (var entity in editedEntities)
					{
						entity.EndEdit();
					}
				});

				updateTask.ContinueWith(x =>
				{
					waitingDlg.IsWaiting = false;
					waitingDlg.WaitingMessages.Clear();
				}, syncContextScheduler);

				waitingDlg.Owner = ((Lantedor.Workspace.IWorkspace)Workspace).ActiveMonitor.Window;
				waitingDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				waitingDlg.ShowDialogIfNeeded();
				// Result blocks until the save finishes, after which error holds what UpdateDS
				// reported; waiting on endEditTask ensures every entity has left edit mode before
				// any rollback.
				var updateSuccess = updateTask.Result;
				endEditTask.Wait();

				if (!updateSuccess)
				{
					Proxy.EntityManager.Rollback();
					if (error != null)
					{
						Action showMessage = () => EmoMessageBox.Show(
							TLanguage.GetString(1307),
							TLanguage.GetString(error.ResourceId),
							TLanguage.GetString(19),
							EmoMessageBoxImage.Warning);

						// The warning is posted to the dispatcher, so it appears after the current
						// drop handling returns.
						Dispatcher.CurrentDispatcher.BeginInvoke(showMessage);
					}
				}
			}
			else
			{
				// Nothing changed, so edits are ended without contacting the datastore.
				foreach (var entity in editedEntities)
				{
					entity.EndEdit();
				}
			}
		}

		private void SubscribeEntityBrowser()
		{
			if (m_entityBrowser != null)
			{
				// Each handler added here has a matching removal in UnsubscribeEntityBrowser, and
				// the two lists must stay in step.
				m_entityBrowser.BeforeDrag += OnEntityBrowserBeforeDrag;
				m_entityBrowser.EntityDragEnter += OnEntityBrowserEntityDragEnter;
				m_entityBrowser.EntityDragOver += OnEntityBrowserEntityDragOver;
				m_entityBrowser.EntityDragLeave += OnEntityBrowserEntityDragLeave;
				m_entityBrowser.EntityDropped += OnEntityBrowserEntityDropped;
				m_entityBrowser.Loaded += OnEntityBrowserLoaded;
			}
		}

		private void UnsubscribeEntityBrowser()
		{
			if (m_entityBrowser != null)
			{
				m_entityBrowser.BeforeDrag -= OnEntityBrowserBeforeDrag;
				m_entityBrowser.EntityDragEnter -= OnEntityBrowserEntityDragEnter;
				m_entityBrowser.EntityDragOver -= OnEntityBrowserEntityDragOver;
				m_entityBrowser.EntityDragLeave -= OnEntityBrowserEntityDragLeave;
				m_entityBrowser.EntityDropped -= OnEntityBrowserEntityDropped;
				m_entityBrowser.Loaded -= OnEntityBrowserLoaded;
			}
		}

		private void SetIsLackingPrivilegeToDrop(BrowserItem item)
		{
			// Tracks at most one flagged item: switching items clears the old flag before setting
			// the new one, and passing null clears it.
			if (m_lastDraggedOverItem == item)
				return;

			if (m_lastDraggedOverItem != null)
				m_lastDraggedOverItem.IsLackingPrivilegeToDrop = false;

			m_lastDraggedOverItem = item;

			if (m_lastDraggedOverItem != null)
				m_lastDraggedOverItem.IsLackingPrivilegeToDrop = true;
		}
	}
}
