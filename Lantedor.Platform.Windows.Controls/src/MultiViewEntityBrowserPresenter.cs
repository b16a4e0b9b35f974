#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Extensions;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Threading.Tasks;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using ImageProvider = Lantedor.Sentinel.Resources.ImageProvider;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
	/// Entity browser presenter to bind
	/// </summary>
	public class MultiViewEntityBrowserPresenter : DependencyObject, IDisposable
	{
		private EntityTypeItem m_allItem;
		private EntityTypeItem m_applicationsItem;
		private EntityTypeItem m_cardholdersItem;
		private EntityTypeItem m_currentItem;
		private bool m_disposed;
		private EntityBrowser m_entityBrowser;
		private bool m_hasMaps;
		private EntityTypeItem m_logicalViewItem;
		private EntityTypeItem m_mapsItem;
		private EntityTypeItem m_rolesItem;
		private EntityTypeItem m_systemsItem;
		private EntityTypeItem m_usersItem;
		private IWorkspace m_workspace;

		/// <summary>
		/// DP for ApplicationTypes
		/// </summary>
		public static readonly DependencyProperty ApplicationTypesProperty =
			DependencyProperty.Register("ApplicationTypes", typeof(List<ApplicationType>), typeof(MultiViewEntityBrowserPresenter),
				new PropertyMetadata(new List<ApplicationType>(), OnPropertyTypesChanged));

		/// <summary>
		/// DP for IncludeSystemConfig
		/// </summary>
		public static readonly DependencyProperty IncludeSystemConfigProperty =
			DependencyProperty.Register("IncludeSystemConfig", typeof(bool), typeof(MultiViewEntityBrowserPresenter),
				new PropertyMetadata(false));

		/// <summary>
		/// Maps entity types
		/// </summary>
		public readonly ReadOnlyCollection<EntityType> MapsEntityTypes =
			new ReadOnlyCollection<EntityType>(new List<EntityType>
			{
				EntityType.Field,
				EntityType.Building
			});

		/// <summary>
		/// Cardholder item types
		/// </summary>
		private ReadOnlyCollection<EntityType> m_cardholderItemTypes =
			new ReadOnlyCollection<EntityType>(new List<EntityType>
			{
				EntityType.Cardholder,
				EntityType.AccountManager,
				EntityType.CardholderGroup,
				EntityType.CredentialManagementOperator
			});

		/// <summary>
		/// Role item types
		/// </summary>
		private ReadOnlyCollection<EntityType> m_roleItemTypes =
			new ReadOnlyCollection<EntityType>(new List<EntityType>
			{
				EntityType.Role,
				EntityType.MobileRole,
				EntityType.PrivilegeMobileRole,
				EntityType.InformacastRole,
				EntityType.NotificationRole,
				EntityType.AuxiliaryDeviceRole,
				EntityType.MetricsRole
			});

		/// <summary>
		/// Application subtypes listed here are routed to the system item instead of the
		/// applications item.
		/// </summary>
		private readonly ReadOnlyCollection<byte> m_systemApplicationTypes =
			new ReadOnlyCollection<byte>(new List<byte>
			{
				(byte)ApplicationType.SynergisSystemManagement
			});

		/// <summary>
		/// User item types
		/// </summary>
		private ReadOnlyCollection<EntityType> m_userItemTypes =
			new ReadOnlyCollection<EntityType>(new List<EntityType>
			{
				EntityType.User,
				EntityType.UserGroup
			});

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiViewEntityBrowserPresenter" /> class.
		/// </summary>
		public MultiViewEntityBrowserPresenter()
		{
			ApplicationEntityTypes = new EntityTypeCollectionData();
			CardholdersEntityTypes = new EntityTypeCollectionData();
			EntityTypes = new EntityTypeCollectionData();
			HierarchicalEntityTypes = new EntityTypeCollectionData();
			SystemEntityTypes = new EntityTypeCollectionData();
			UsersEntityTypes = new EntityTypeCollectionData();
			ExcludedEntities = new List<Guid>();
			RolesEntityTypes = new EntityTypeCollectionData();
			OverridenProviders = new Dictionary<EntityType, Type>();
			OverridenSelectableEntityTypes = new Dictionary<EntityType, IEntityTypeCollectionData>();
			SelectableEntityTypes = new EntityTypeCollectionData();
			// The collections are assigned just above and their setters are private, so these
			// subscriptions always target the instances that are later unsubscribed.
			SubscribeCollections();
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="MultiViewEntityBrowserPresenter" /> class.
		/// </summary>
		~MultiViewEntityBrowserPresenter()
		{
			Dispose(false);
		}

		/// <summary>
		/// Application entity types used to populate the application entity type item
		/// </summary>
		public EntityTypeCollectionData ApplicationEntityTypes
		{
			get; private set;
		}

		/// <summary>
		/// Application types to be used in the entity browser
		/// </summary>
		public List<ApplicationType> ApplicationTypes
		{
			get { return (List<ApplicationType>)GetValue(ApplicationTypesProperty); }
			set { SetValue(ApplicationTypesProperty, value); }
		}

		/// <summary>
		/// Cardholder entity types used to populate the cardholder entity type item
		/// </summary>
		public EntityTypeCollectionData CardholdersEntityTypes
		{
			get; private set;
		}

		/// <summary>
		/// Gets or sets whether the checked items should be cleared once the entity type changes
		/// </summary>
		public bool ClearCheckedItemsOnEntityTypeSelection { get; set; }

		/// <summary>
		/// Entity types allowed in the browser
		/// </summary>
		public IEntityTypeCollectionData EntityTypes
		{
			get; private set;
		}

		/// <summary>
		/// Gets or sets the entity ids to exclude from the checked items when the view is restored
		/// </summary>
		public List<Guid> ExcludedCheckedEntities { get; set; }

		/// <summary>
		/// Entity ids excluded from the browser
		/// </summary>
		public List<Guid> ExcludedEntities
		{
			get; private set;
		}

		/// <summary>
		/// Hierarchical entity types used to populate the logical view item
		/// </summary>
		public EntityTypeCollectionData HierarchicalEntityTypes
		{
			get; private set;
		}

		/// <summary>
		/// Gets or sets the entity ids to check in the browser when the view is restored
		/// </summary>
		public List<Guid> IncludedCheckedEntities { get; set; }

		/// <summary>
		/// Get or set if we must include the system item (and element-root and system device children) into the browser. If set to true, the SystemEntityTypes collection must contain the system element-root and system device type
		/// </summary>
		public bool IncludeSystemConfig
		{
			get { return (bool)GetValue(IncludeSystemConfigProperty); }
			set { SetValue(IncludeSystemConfigProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the Presenter has been loaded.
		/// </summary>
		public bool IsLoaded { get; set; }

		/// <summary>
		/// Override providers by entityType
		/// </summary>
		public Dictionary<EntityType, Type> OverridenProviders
		{
			get; private set;
		}

		/// <summary>
		/// Entity type selectable override
		/// </summary>
		public Dictionary<EntityType, IEntityTypeCollectionData> OverridenSelectableEntityTypes
		{
			get; private set;
		}

		/// <summary>
		/// Role entity types used to populate the role item type
		/// </summary>
		public EntityTypeCollectionData RolesEntityTypes
		{
			get; private set;
		}

		/// <summary>
		/// Selectable entity types
		/// </summary>
		public IEntityTypeCollectionData SelectableEntityTypes
		{
			get; private set;
		}

		/// <summary>
		/// System entity types collection
		/// </summary>
		public EntityTypeCollectionData SystemEntityTypes
		{
			get; private set;
		}

		/// <summary>
		/// User entity types used to populate the user item type
		/// </summary>
		public EntityTypeCollectionData UsersEntityTypes
		{
			get; private set;
		}

		/// <summary>
		/// Occurs when the entity browser is refreshed
		/// </summary>
		public event EventHandler Refreshed;

		/// <summary>
		/// Dispose this instance
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the collection subscriptions.
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> [disposing].</param>
		private void Dispose(bool disposing)
		{
			// The finalizer path does nothing. Unsubscribing happens only through an explicit
			// Dispose, and only once.
			if (disposing && !m_disposed)
			{
				UnsubscribeCollections();
				m_disposed = true;
			}
		}

		/// <summary>
		/// Called when [property types changed].
		/// </summary>
		/// <param name="d">The dependency object.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
		private static void OnPropertyTypesChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var presenter = d as MultiViewEntityBrowserPresenter;
			// This runs only when a new list is assigned, not when the current list is changed in
			// place. The re-apply that follows passes refresh as false, so filters are updated
			// without reloading the browser.
			presenter?.OnTypesChanged();
		}

		/// <summary>
		/// Called when types changed.
		/// </summary>
		private void OnTypesChanged()
		{
			// No await makes it a fire and forget task.
			// Never use this method as an event handler; use "OnTypesChanged(object sender, EventArgs e)" instead.
			TaskEx.FireAndForget(ApplyTypeFilterAsync(m_currentItem, false));
		}

		/// <summary>
		/// Called when types changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void OnTypesChanged(object sender, EventArgs e)
		{
			OnTypesChanged();
		}

		/// <summary>
		/// Applies the entity type filter and refreshes the provider.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="refresh">if set to <c>true</c> [refresh].</param>
		public async Task ApplyTypeFilterAsync(EntityTypeItem item, bool refresh = true)
		{
			m_currentItem = item;

			// The item is stored before the null check, so a later types change re-applies to the
			// latest item once the browser exists.
			if (item == null || m_entityBrowser == null)
			{
				return;
			}

			var viewTypeHasBeenSet = SetBrowserViewType(item);

			SetBrowserEntityTypes(item, viewTypeHasBeenSet);
			SetBrowserExcludedEntities();
			if (!viewTypeHasBeenSet)
			{
				m_entityBrowser.AutoDetermineMode();
			}


			// An empty ApplicationTypes list leaves the logged-on users view's own application
			// types unchanged.
			if (m_entityBrowser.Provider is EntityBrowserLoggedOnUsersView && ApplicationTypes != null)
			{
				if (ApplicationTypes.Count > 0)
				{
					((EntityBrowserLoggedOnUsersView)m_entityBrowser.Provider).ApplicationTypes = ApplicationTypes;
				}
			}

			SetBrowserSelectableEntityTypes(item);

			if (refresh)
			{
				await m_entityBrowser.RefreshAsync();
				// Records that the checkable branch took charge of calling CompleteBrowserRefresh,
				// so the call below does not raise Refreshed a second time. The select-only branch
				// falls through to that call.
				var settingChecks = false;
				if (IncludedCheckedEntities != null)
				{
					if (m_entityBrowser.IsCheckable)
					{
						settingChecks = true;
						try
						{
							await m_entityBrowser.CheckItemsAsync(IncludedCheckedEntities);
							// Once this is set, CompleteBrowserRefresh will not scroll to a single
							// checked item, because it requires ShowOnlyCheckedEntities to be
							// false.
							m_entityBrowser.ShowOnlyCheckedEntities = true;
							if (ExcludedCheckedEntities != null && ExcludedCheckedEntities.Count > 0)
							{
								await m_entityBrowser.ExcludeCheckedItemsAsync(ExcludedCheckedEntities);

								// The return keeps the completion call after this block from
								// running a second time.
								CompleteBrowserRefresh();

								return;
							}

							CompleteBrowserRefresh();
						}
						catch (Exception e)
						{
							// If checking or excluding throws, CompleteBrowserRefresh is skipped.
							// Refreshed is then not raised and the included and excluded check
							// lists keep their values.
							Console.WriteLine(e);
						}
					}
					else
					{
						var selectedBrowserItems = new List<BrowserItemContext>();
						foreach (var selectedEntity in IncludedCheckedEntities)
						{
							selectedBrowserItems.Add(new BrowserItemContext(selectedEntity));
						}

						m_entityBrowser.SelectEntities(selectedBrowserItems);
					}
				}

				if (!settingChecks)
				{
					CompleteBrowserRefresh();
				}
			}
		}

		/// <summary>
		/// Clears the overriden providers.
		/// </summary>
		public void ClearOverridenProviders()
		{
			OverridenProviders.Clear();
		}

		/// <summary>
		/// Get browser entity types
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public EntityTypeCollectionData GetBrowserEntityTypes(EntityTypeItem item)
		{
			var entityTypes = new EntityTypeCollectionData();

			if (item == null)
			{
				return entityTypes;
			}

			if (item.Equals(m_allItem))
			{
				entityTypes.AddRange(EntityTypes);
				// The All item hides servers unless IncludeSystemConfig is set.
				if (!IncludeSystemConfig && entityTypes.Contains(EntityType.SecurityCenterServer))
				{
					entityTypes.Remove(EntityType.SecurityCenterServer);
				}
			}
			else if (item.Equals(m_logicalViewItem))
			{
				entityTypes.AddRange(HierarchicalEntityTypes);
			}
			else if (item.Equals(m_applicationsItem))
			{
				entityTypes.AddRange(ApplicationEntityTypes);
			}
			else if (item.Equals(m_cardholdersItem))
			{
				entityTypes.AddRange(CardholdersEntityTypes);
			}
			else if (item.Equals(m_rolesItem))
			{
				entityTypes.AddRange(RolesEntityTypes);
			}
			else if (item.Equals(m_systemsItem))
			{
				entityTypes.AddRange(SystemEntityTypes);
			}
			else if (item.Equals(m_usersItem))
			{
				entityTypes.AddRange(UsersEntityTypes);
			}
			else if (item.Equals(m_mapsItem))
			{
				entityTypes.AddRange(MapsEntityTypes);
			}
			else if (!entityTypes.Contains(item.Type))
			{
				// A null subtype list stays null, which keeps the type unrestricted instead of
				// turning it into an empty array.
				entityTypes.Add(item.Type, EntityTypes[item.Type] == null ? null : EntityTypes[item.Type].ToArray());
			}

			return entityTypes;
		}

		/// <summary>
		/// Gets the initial viewparameters.
		/// </summary>
		/// <param name="typeItems">The items.</param>
		public EntityTypeItem GetInitialView(List<EntityTypeItem> typeItems)
		{
			return GetInitialView(typeItems, EntityType.None, false, null);
		}

		/// <summary>
		/// Gets the initial viewparameters.
		/// </summary>
		/// <param name="typeItems">The items.</param>
		/// <param name="defaultEntityType">The default entity type.</param>
		/// <param name="preferAreaView">if set to <c>true</c> [prefer area view].</param>
		/// <param name="includedCheckedEntities">The default entities.</param>
		public EntityTypeItem GetInitialView(List<EntityTypeItem> typeItems, EntityType defaultEntityType, bool preferAreaView, List<Guid> includedCheckedEntities = null)
		{
			EntityTypeItem defaultItem = null;

			// Entities to restore force the All item, so checks in any category can be shown.
			if (includedCheckedEntities != null && m_allItem != null)
			{
				defaultItem = m_allItem;
			}
			else if (defaultEntityType != EntityType.None && typeItems.Any(x => x.Type == defaultEntityType))
			{
				defaultItem = typeItems.Find(x => x.Type == defaultEntityType);
			}
			else if (m_logicalViewItem != null && (Define.GlobalTypes.HierarchichalEntityTypes.Contains(EntityTypes) || preferAreaView))
			{
				defaultItem = m_logicalViewItem;
			}
			else if (m_allItem != null)
			{
				defaultItem = m_allItem;
			}
			else if (typeItems.Count > 0)
			{
				defaultItem = typeItems[0];
			}
			return defaultItem;
		}

		/// <summary>
		/// Gets the type items.
		/// </summary>
		public List<EntityTypeItem> GetTypeItems(bool supportsHierarchicalViews)
		{
			// Reset because the Insert helpers may not recreate them. A stale item would otherwise
			// still be picked by GetInitialView or matched by GetBrowserEntityTypes.
			m_allItem = null;
			m_logicalViewItem = null;
			m_applicationsItem = null;
			m_cardholdersItem = null;
			m_rolesItem = null;
			m_systemsItem = null;
			m_usersItem = null;
			m_mapsItem = null;
			ApplicationEntityTypes.Clear();
			RolesEntityTypes.Clear();
			SystemEntityTypes.Clear();
			HierarchicalEntityTypes.Clear();
			UsersEntityTypes.Clear();
			CardholdersEntityTypes.Clear();

			var typeItems = new List<EntityTypeItem>();
			m_hasMaps = supportsHierarchicalViews && EntityTypes.Contains(EntityType.Map);
			var entityTypes = EntityBrowserProvider.FilterEntityTypes(m_workspace?.Proxy, EntityTypes);

			// Each override provider is created with Activator.CreateInstance. It therefore needs
			// a public parameterless constructor and must derive from EntityBrowserProvider, or
			// this throws. Its types are added even if the base filter removed them.
			OverridenProviders.ForEach(pair =>
			{
				var entityType = pair.Key;
				var providerType = pair.Value;
				var provider = (EntityBrowserProvider)Activator.CreateInstance(providerType);
				var data = provider.FilterEntityTypes(new EntityTypeCollectionData(entityType.ObjectToList()));
				entityTypes.AddRange(data);
			});

			foreach (var entityType in entityTypes)
			{
				// Without a workspace proxy no category is built here, so only the Maps item can
				// appear.
				if (m_workspace?.Proxy != null)
				{
					var types = entityTypes[entityType].ToArray();
					var hierarchichalTypes = Define.GlobalTypes.HierarchichalEntityTypes[entityType].ToList();

					if (entityType == EntityType.CustomField)
					{
						// When every custom field kind is allowed, only the entity-valued kind is
						// kept.
						if (entityTypes.ContainsAll(EntityType.CustomField))
						{
							types = ((byte)CustomFieldValueType.Entity).ObjectToList().ToArray();
						}
						else if (entityTypes[entityType].Contains((byte)CustomFieldValueType.Embedded))
						{
							hierarchichalTypes.Add((byte)CustomFieldValueType.Embedded);
						}
					}
					var defaultTypes = types.Intersect(hierarchichalTypes).ToArray();

					if (supportsHierarchicalViews && Define.GlobalTypes.HierarchichalEntityTypes.Contains(entityType))
					{
						// Enters when the type has no hierarchical subtypes, has no subtype
						// restriction, or shares at least one subtype with the hierarchical set. A
						// type whose subtypes are all non-hierarchical skips the logical view and
						// gets its own item below.
						if (!hierarchichalTypes.Any() || !types.Any() || defaultTypes.Any())
						{
							if (hierarchichalTypes.Any())
							{
								if (types.Any())
								{
									HierarchicalEntityTypes.Add(entityType, defaultTypes.ToArray());
									// When every requested subtype is hierarchical, the type lives
									// only in the logical view. Otherwise it also falls through to
									// get a flat item for its remaining subtypes.
									if (!types.Except(hierarchichalTypes).Any())
									{
										continue;
									}
								}
								else
								{
									HierarchicalEntityTypes.Add(entityType, hierarchichalTypes.ToArray());
								}
							}
							else
							{
								// A hierarchical type with no hierarchical subtypes goes entirely
								// to the logical view and gets no flat item.
								HierarchicalEntityTypes.Add(entityType, types);
								continue;
							}
						}
					}
					if (entityType == EntityType.Application)
					{
						var list = new List<byte>(types);
						if (list.Count == 0)
						{
							// An empty subtype list means all application types. It is expanded
							// here so the system ones can be removed and only the rest go to the
							// applications item.
							foreach (var item in Enum.GetValues(typeof(ApplicationType)))
							{
								list.Add((byte)item);
							}
						}
						list.RemoveAll(m_systemApplicationTypes);
						if (list.Count > 0)
						{
							ApplicationEntityTypes.Add(entityType, list.ToArray());
						}
						if (types.Any())
						{
							var systemTypes = types.Intersect(m_systemApplicationTypes);
							if (systemTypes.Count() > 0)
							{
								SystemEntityTypes.Add(entityType, systemTypes.ToArray());
							}
						}
						else
						{
							// With no subtype restriction, the system item receives every system
							// application type.
							SystemEntityTypes.Add(entityType, m_systemApplicationTypes.ToArray());
						}
					}
					else if (supportsHierarchicalViews && m_roleItemTypes.Contains(entityType))
					{
						RolesEntityTypes.Add(entityType, types);

						if (entityType == EntityType.Role)
						{
							// The Role type also carries the role subtypes taken from the filtered
							// collection.
							RolesEntityTypes.Add(entityType, entityTypes.RoleTypes);
						}
					}
					else if (supportsHierarchicalViews && m_userItemTypes.Contains(entityType))
					{
						UsersEntityTypes.Add(entityType, types);
					}
					else if (supportsHierarchicalViews && m_cardholderItemTypes.Contains(entityType))
					{
						CardholdersEntityTypes.Add(entityType, types);
					}
					else if (entityType == EntityType.SecurityCenterServer)
					{
						if (IncludeSystemConfig)
						{
							SystemEntityTypes.Add(EntityType.SecurityCenterServer, Array.Empty<byte>());
						}
					}
					else
					{
						typeItems.Add(new EntityTypeItem(entityType));
					}
				}
			}

			// Custom entity subtypes are added only when CustomEntity already made it into the
			// logical view.
			if (entityTypes.CustomTypes.Count > 0 && HierarchicalEntityTypes.Contains(EntityType.CustomEntity))
			{
				HierarchicalEntityTypes.Add(EntityType.CustomEntity, entityTypes.CustomTypes);
			}

			InsertApplications(typeItems);
			InsertMaps(typeItems);
			InsertCardholders(typeItems);
			InsertRoleView(typeItems);
			InsertSystems(typeItems);
			InsertUsers(typeItems);
			InsertLogicalView(typeItems);
			// Sorting by name discards the Insert(0, ...) placement done by the Insert* helpers.
			// Only the All item stays first, because it is inserted after the sort.
			typeItems = typeItems.OrderBy(c => c.Name).ToList();
			InsertAllItem(typeItems);
			return typeItems;
		}

		/// <summary>
		/// Initializes the specified presenter.
		/// </summary>
		/// <param name="workspace">The workspace.</param>
		/// <param name="entityBrowser">The entity browser.</param>
		public void Initialize(IWorkspace workspace, EntityBrowser entityBrowser)
		{
			m_workspace = workspace;
			m_entityBrowser = entityBrowser;
		}

		/// <summary>
		/// Overrides a provider.
		/// </summary>
		/// <param name="providerType">Type of the provider.</param>
		public void OverrideProvider(Type providerType)
		{
			if (providerType == null)
			{
				return;
			}

			var overridenProviders = OverridenProviders;
			if (!overridenProviders.ContainsKey(EntityType.None))
			{
				overridenProviders.Add(EntityType.None, providerType);
			}
			else
			{
				overridenProviders[EntityType.None] = providerType;
			}
		}

		/// <summary>
		/// Overrides a provider.
		/// </summary>
		/// <param name="entityType">Type of the entity.</param>
		/// <param name="providerType">Type of the provider.</param>
		public void OverrideProvider(EntityType entityType, Type providerType)
		{
			if (providerType == null)
			{
				return;
			}

			// Overrides for hierarchical types are stored under SecurityCenterServer, the type of
			// the logical view item, so they replace the logical view provider.
			if (Define.GlobalTypes.HierarchichalEntityTypes.Contains(entityType))
			{
				entityType = EntityType.SecurityCenterServer;
			}

			var overridenProviders = OverridenProviders;
			if (!overridenProviders.ContainsKey(entityType))
			{
				overridenProviders.Add(entityType, providerType);
			}
			else
			{
				overridenProviders[entityType] = providerType;
			}
		}

		/// <summary>
		/// Completes the browser refresh.
		/// </summary>
		private void CompleteBrowserRefresh()
		{
			// Scrolls only when exactly one item is checked and the browser is not limited to
			// checked items.
			if (m_entityBrowser.IsCheckable && m_entityBrowser.CheckedItems.Count == 1 && !m_entityBrowser.ShowOnlyCheckedEntities)
			{
				var firstGuid = m_entityBrowser.CheckedItems[0];
				m_entityBrowser.EnsureVisible(firstGuid);
			}

			// Clearing both lists makes the restore apply once. Later filter changes or refreshes
			// do not re-check these ids.
			IncludedCheckedEntities = null;
			ExcludedCheckedEntities = null;

			Refreshed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Adds the "All" item.
		/// </summary>
		/// <param name="typeItems">The type items.</param>
		private void InsertAllItem(List<EntityTypeItem> typeItems)
		{
			// A single category needs no All item. m_allItem then stays null, which GetInitialView
			// relies on.
			if (typeItems.Count > 1)
			{
				m_allItem = new EntityTypeItem(EntityType.None, TLanguage.GetString(11849), ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.All_Entities));
				typeItems.Insert(0, m_allItem);
			}
		}

		/// <summary>
		/// Inserts the applications.
		/// </summary>
		/// <param name="typeItems">The type items.</param>
		private void InsertApplications(List<EntityTypeItem> typeItems)
		{
			if (ApplicationEntityTypes.Count > 0)
			{
				m_applicationsItem = new EntityTypeItem(EntityType.Application);
				typeItems.Add(m_applicationsItem);
			}
		}

		/// <summary>
		/// Handles the cardholder items.
		/// </summary>
		/// <param name="typeItems">The type items.</param>
		private void InsertCardholders(List<EntityTypeItem> typeItems)
		{
			// A single cardholder type is shown as its own item. m_cardholdersItem is not set
			// then, so GetBrowserEntityTypes resolves it through the single-type fallback.
			if (CardholdersEntityTypes.Count == 1)
			{
				foreach (var cardholderEntityType in CardholdersEntityTypes)
				{
					var entityTypeItem = new EntityTypeItem(cardholderEntityType);
					typeItems.Add(entityTypeItem);
				}
			}
			else if (CardholdersEntityTypes.Count > 1)
			{
				// The header depends on whether cardholder groups are among the grouped types.
				var headerText = (CardholdersEntityTypes.Contains(EntityType.CardholderGroup)
					? TLanguage.GetString(10175)
					: TLanguage.GetString(146));
				m_cardholdersItem = new EntityTypeItem(EntityType.Cardholder, headerText, ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Cardholder));
				typeItems.Insert(0, m_cardholdersItem);
			}
		}

		/// <summary>
		/// Inserts the logical view.
		/// </summary>
		/// <param name="typeItems">The type items.</param>
		private void InsertLogicalView(List<EntityTypeItem> typeItems)
		{
			if (HierarchicalEntityTypes.Count > 0)
			{
				m_logicalViewItem = new EntityTypeItem(EntityType.SecurityCenterServer, TLanguage.GetString(3483),
					ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Logical_View));
				typeItems.Insert(0, m_logicalViewItem);
			}
		}

		/// <summary>
		/// Inserts the maps.
		/// </summary>
		/// <param name="typeItems">The type items.</param>
		private void InsertMaps(List<EntityTypeItem> typeItems)
		{
			if (m_hasMaps)
			{
				m_mapsItem = new EntityTypeItem(EntityType.Map, TLanguage.GetString(12255), ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.MapsLogical));
				typeItems.Add(m_mapsItem);
				OverrideProvider(EntityType.Map, typeof(EntityBrowserMapView));
			}
		}

		/// <summary>
		/// Inserts the role view.
		/// </summary>
		/// <param name="typeItems">The type items.</param>
		private void InsertRoleView(List<EntityTypeItem> typeItems)
		{
			if (RolesEntityTypes.Count == 1)
			{
				var entityType = RolesEntityTypes.First();
				var entityTypeItem = new EntityTypeItem(entityType);
				typeItems.Add(entityTypeItem);
			}
			else if (RolesEntityTypes.Count > 1)
			{
				m_rolesItem = new EntityTypeItem(EntityType.Role, TLanguage.GetString(5615),
					ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Roles));
				typeItems.Add(m_rolesItem);
			}
		}

		/// <summary>
		/// Handles the system items.
		/// </summary>
		/// <param name="typeItems">The type items.</param>
		private void InsertSystems(List<EntityTypeItem> typeItems)
		{
			if (SystemEntityTypes.Count > 0)
			{
				m_systemsItem = new EntityTypeItem(EntityType.SecurityCenterServer);
				typeItems.Add(m_systemsItem);
			}
		}

		/// <summary>
		/// Inserts the user items.
		/// </summary>
		/// <param name="typeItems">The type items.</param>
		private void InsertUsers(List<EntityTypeItem> typeItems)
		{
			if (UsersEntityTypes.Count == 1)
			{
				foreach (var userEntityType in UsersEntityTypes)
				{
					var entityTypeItem = new EntityTypeItem(userEntityType);
					typeItems.Add(entityTypeItem);
				}
			}
			else if (UsersEntityTypes.Count > 1)
			{
				m_usersItem = new EntityTypeItem(EntityType.User, TLanguage.GetString(89), ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.User));
				typeItems.Insert(0, m_usersItem);
			}
		}

		/// <summary>
		/// Sets the entity types in the browser.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="wasViewTypeSet"></param>
		private void SetBrowserEntityTypes(EntityTypeItem item, bool wasViewTypeSet)
		{
			// The browser's types are cleared only when EntityTypes is non-empty. With an empty
			// EntityTypes, the new types are added to whatever the browser already holds.
			if (EntityTypes.Count > 0)
			{
				m_entityBrowser.EntityTypes.Clear();
			}

			m_entityBrowser.EntityTypes.AddRange(GetBrowserEntityTypes(item));

			if (!wasViewTypeSet)
			{
				// Role subtypes are reset only when no provider or logical view was forced, which
				// matches the AutoDetermineMode case.
				m_entityBrowser.EntityTypes.ClearRoleTypes();
				m_entityBrowser.EntityTypes.AddRoleSubType(EntityTypes.RoleTypes);
			}
		}

		/// <summary>
		/// Sets the excluded entities in the browser.
		/// </summary>
		private void SetBrowserExcludedEntities()
		{
			// Past 1000 excluded ids, the browser gets only the default system ids, unless
			// dropping them still leaves 1000 or fewer. For example, 1500 excluded with 200
			// default gives 1300, over 1000, so only the 200 default ids are passed. With 600
			// default it gives 900, so all 1500 are passed.
			if (ExcludedEntities.Count > 1000)
			{
				var defaultGuids = new List<Guid>();
				foreach (var guid in ExcludedEntities)
				{
					if (Guids.IsDefaultSystemGuid(guid))
					{
						defaultGuids.Add(guid);
					}
				}
				if (ExcludedEntities.Count - defaultGuids.Count > 1000)
				{
					m_entityBrowser.ExcludedEntities = defaultGuids;
				}
				else
				{
					m_entityBrowser.ExcludedEntities = ExcludedEntities;
				}
			}
			else
			{
				// An empty exclusion list leaves the browser's ExcludedEntities unchanged, so
				// exclusions set earlier stay in force.
				if (ExcludedEntities.Count > 0)
				{
					m_entityBrowser.ExcludedEntities = ExcludedEntities;
				}
			}
		}

		/// <summary>
		/// Sets the selectable entity types in the browser.
		/// </summary>
		/// <param name="item">The item.</param>
		private void SetBrowserSelectableEntityTypes(EntityTypeItem item)
		{
			m_entityBrowser.SelectableEntityTypes.Clear();

			var type = item.Type;

			// A per-type override fully replaces SelectableEntityTypes for this item. Only types
			// the browser currently shows are made selectable.
			if (OverridenSelectableEntityTypes.TryGetValue(type, out IEntityTypeCollectionData selectableEntityTypes))
			{
				foreach (var entityType in selectableEntityTypes)
				{
					if (m_entityBrowser.EntityTypes.Contains(entityType) && !m_entityBrowser.SelectableEntityTypes.Contains(entityType))
					{
						// Each type is added twice, once with its byte subtypes and once with its
						// subtype ids, so both kinds of restriction carry over.
						m_entityBrowser.SelectableEntityTypes.Add(entityType, selectableEntityTypes[entityType]?.ToArray());
						m_entityBrowser.SelectableEntityTypes.Add(entityType, selectableEntityTypes.GetSubTypeGuids(entityType));
					}
				}
			}
			else
			{
				foreach (EntityType entityType in SelectableEntityTypes)
				{
					if (m_entityBrowser.EntityTypes.Contains(entityType))
					{
						m_entityBrowser.SelectableEntityTypes.Add(entityType, SelectableEntityTypes[entityType]?.ToArray());
						m_entityBrowser.SelectableEntityTypes.Add(entityType, SelectableEntityTypes.GetSubTypeGuids(entityType));
					}
				}
			}
		}

		/// <summary>
		/// Sets the type of the view.
		/// </summary>
		/// <param name="item">the item to set the view</param>
		private bool SetBrowserViewType(EntityTypeItem item)
		{
			// Switching category clears checks only after loading, so checks restored during the
			// first apply are kept.
			if (ClearCheckedItemsOnEntityTypeSelection && IsLoaded && m_entityBrowser.IsCheckable)
			{
				m_entityBrowser.BeginCheckItems(new List<Guid>());
			}

			var type = item.Type;

			// Precedence is an override for this item's type, then the catch-all override under
			// EntityType.None, then the logical view. Both the logical view item and the system
			// item use SecurityCenterServer, so both are affected by that override and by the
			// logical view fallback.
			if (OverridenProviders.TryGetValue(type, out var entityType))
			{
				m_entityBrowser.ViewType = entityType;
				return true;
			}

			if (OverridenProviders.TryGetValue(EntityType.None, out entityType))
			{
				m_entityBrowser.ViewType = entityType;
				return true;
			}

			if (m_entityBrowser.SupportsHierarchicalViews && type == EntityType.SecurityCenterServer)
			{
				m_entityBrowser.ViewType = typeof(EntityBrowserLogicalView);
				return true;
			}

			return false;
		}

		private void SubscribeCollections()
		{
			if (EntityTypes != null)
			{
				EntityTypes.CollectionChanged += OnTypesChanged;
			}

			if (SelectableEntityTypes != null)
			{
				SelectableEntityTypes.CollectionChanged += OnTypesChanged;
			}
		}

		private void UnsubscribeCollections()
		{
			if (EntityTypes != null)
			{
				EntityTypes.CollectionChanged -= OnTypesChanged;
			}

			if (SelectableEntityTypes != null)
			{
				SelectableEntityTypes.CollectionChanged -= OnTypesChanged;
			}
		}
	}
}
