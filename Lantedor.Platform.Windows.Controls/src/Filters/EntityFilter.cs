/*
 * Wraps an entity browser as a report filter. The browser's checked or selected entities are
 * turned into an EntityCriteria that becomes the filter's Value, and that Value drives the
 * summary, validity, emptiness and warnings. SetParameters configures the browser from a mixed
 * argument list, and Initialize passes the workspace on to the browser. Browser events feed back
 * through RefreshValue, but no criteria is built until the browser has reported its first refresh,
 * which is tracked by m_browserRefreshed. Dispose detaches the three browser handlers and releases
 * the browser.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using static Lantedor.Synergis.Common.Guids;
using Lantedor.Synergis.Common;
using FeatureManager = Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Configuration;
using Lantedor.Synergis.Windows.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ApplicationSettings = Lantedor.Synergis.Configuration.ApplicationSettings;

namespace Lantedor.Platform.Windows.Controls.Filters
{
	public partial class EntityFilter : FilterBase
	{
		/// <summary>
		/// Stays false until the browser raises Refreshed. Until then RefreshValue leaves Value
		/// untouched, so check changes seen before the first refresh do not replace it.
		/// </summary>
		private bool m_browserRefreshed;

		public EntityType DefaultEntityType
		{
			set
			{
				m_entityBrowser.DefaultEntityType = value;
			}
		}

		public IEntityTypeCollectionData EntityTypes
		{
			set
			{
				// Replaces the browser's type list, including custom types. BoxWithIONode carries
				// the collection's custom types only when there are some; otherwise it is added
				// plain like every other type.
				m_entityBrowser.EntityTypes.Clear();
				m_entityBrowser.EntityTypes.ClearCustomTypes();
				foreach (EntityType entityType in value)
				{
					if (EntityType.BoxWithIONode == entityType && value.CustomTypes.Count > 0)
					{
						m_entityBrowser.EntityTypes.Add(entityType, value.CustomTypes);
					}
					else
					{
						m_entityBrowser.EntityTypes.Add(entityType);
					}
				}
			}
		}

		public bool IsAdvancedSearchAvailable
		{
			get
			{
				return m_entityBrowser.IsAdvancedSearchAvailable;
			}
			set
			{
				m_entityBrowser.IsAdvancedSearchAvailable = value;
			}
		}

		public override bool IsStretchable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Passed to most warnings built in UpdateWarnings. A WarningMode argument to SetParameters
		/// replaces this Popup default.
		/// </summary>
		private WarningMode m_warningMode = WarningMode.Popup;

		public EntityFilter()
		{
			InitializeComponent();
			// Checkboxes, dragging and the system configuration entity start enabled.
			// SetParameters can change checkability and system-config inclusion, but dragging
			// stays on.
			m_entityBrowser.Browser.IsCheckable = true;
			m_entityBrowser.Browser.IsDragAllowed = true;
			m_entityBrowser.IncludeSystemConfig = true;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Unhooks the browser's events before disposing it so no handler runs against a
			// released browser. The field is then null, which OnValueChanged and
			// OnEntityBrowserSelectionChanged check for.
			if (disposing && m_entityBrowser != null)
			{
				m_entityBrowser.SelectionChanged -= OnEntityBrowserSelectionChanged;
				m_entityBrowser.CheckedItemsChanged -= OnEntityBrowserCheckedItemsChanged;
				m_entityBrowser.Refreshed -= OnEntityBrowserRefreshed;
				m_entityBrowser.Dispose();
				m_entityBrowser = null;
			}
		}

		protected override void OnIsExpandedChanged()
		{
			// Only shows the browser when expanded; collapsing leaves its visibility as it was.
			if (base.IsExpanded)
			{
				m_entityBrowser.Visibility = Visibility.Visible;
			}
		}

		protected override void OnValueChanged()
		{
			base.OnValueChanged();
			UpdateSummary();
			// Attaches the live browser to the new criteria, or null once the browser has been
			// disposed.
			if (base.Value is EntityCriteria entityCriteria)
			{
				entityCriteria.Browser = m_entityBrowser?.Browser;
			}
		}

		private void OnEntityBrowserCheckedItemsChanged(object sender, EventArgs e)
		{
			RefreshValue();
		}

		private void OnEntityBrowserRefreshed(object sender, EventArgs e)
		{
			// Set before RefreshValue so that the first refresh builds a criteria. Validation and
			// warnings then read the new Value and browser state.
			m_browserRefreshed = true;
			RefreshValue();
			ValidateState();
			UpdateWarnings();
		}

		private void OnEntityBrowserSelectionChanged(object sender, EventArgs e)
		{
			// In checkbox mode CheckedItemsChanged already refreshes the value, so selection
			// changes matter only when the browser is not checkable.
			if (m_entityBrowser != null && !m_entityBrowser.Browser.IsCheckable)
			{
				RefreshValue();
			}
		}

		public static string GetMaxSystemsLimitReachedWarning(EntityBrowser entityBrowser)
		{
			if (entityBrowser == null)
			{
				return null;
			}
			// Falls back to 100 when reading the configured setting throws.
			int maxSystemsWarning = 100;
			try
			{
				maxSystemsWarning = (int)ApplicationSettings.Reporting.Settings.MaxSystemsWarning;
			}
			catch
			{
			}
			if (entityBrowser.Provider is EntityBrowserLogicalView entityBrowserLogicalView)
			{
				List<Guid> checkedSubSystems = entityBrowserLogicalView.GetCheckedSubSystems();
				// The comparison is strictly greater. With a limit of 100, 101 checked subsystems
				// yield a message filled with 101 and 100, while 100 yield null. Only the logical
				// view provider is counted; any other provider returns null.
				if (checkedSubSystems != null && checkedSubSystems.Count > maxSystemsWarning)
				{
					string format = TLanguage.GetString(5872);
					return string.Format(format, checkedSubSystems.Count, maxSystemsWarning);
				}
			}
			return null;
		}

		public void AutoDetermineMode()
		{
			m_entityBrowser.AutoDetermineMode();
		}

		public override void Initialize(IWorkspace workspace)
		{
			base.Initialize(workspace);
			m_entityBrowser.Initialize(workspace);
		}

		public override void Reset()
		{
			m_entityBrowser.Browser.Reset();
			Value = null;
		}

		public override void SetParameters(params object[] objParams)
		{
			// Each argument is dispatched on its runtime type. An EntityFilterConfig subtype is
			// instantiated and applied, an EntityBrowserProvider subtype overrides the provider,
			// an EntityType is collected, Flags set browser switches and a WarningMode is stored;
			// other values are ignored. An empty array instead collects the displayed and
			// queryable entity types.
			if (objParams == null)
			{
				throw new ArgumentNullException();
			}
			EntityTypeCollectionData entityTypeCollectionData = new EntityTypeCollectionData();
			EntityTypeCollectionData entityTypesToExclude = new EntityTypeCollectionData();
			int paramCount = objParams.Length;
			bool supportsHierarchicalViews;
			if (paramCount > 0)
			{
				for (int i = 0; i < paramCount; i++)
				{
					if (objParams[i] is Type type)
					{
						if (type.IsSubclassOf(typeof(EntityFilterConfig)))
						{
							// Activator needs a public parameterless constructor on the config
							// type. Null config properties skip their step, while the boolean ones
							// are always applied.
							EntityFilterConfig entityFilterConfig = (EntityFilterConfig)Activator.CreateInstance(type);
							m_entityBrowser.Browser.AutoCheckParent = entityFilterConfig.AutoCheckParent;
							m_entityBrowser.Browser.SelectionMode = entityFilterConfig.SelectionMode;
							m_entityBrowser.Browser.IsCheckable = entityFilterConfig.IsCheckable;
							m_entityBrowser.IncludeSystemConfig = entityFilterConfig.IncludeSystemConfig;
							if (entityFilterConfig.BrowserViewType != null)
							{
								m_entityBrowser.OverrideProvider(entityFilterConfig.BrowserViewType);
							}
							if (entityFilterConfig.SpecificBrowserViewTypes != null)
							{
								foreach (KeyValuePair<EntityType, Type> specificBrowserViewType in entityFilterConfig.SpecificBrowserViewTypes)
								{
									m_entityBrowser.OverrideProvider(specificBrowserViewType.Key, specificBrowserViewType.Value);
								}
							}
							if (entityFilterConfig.SpecificSelectableEntityTypes != null)
							{
								foreach (KeyValuePair<EntityType, IEntityTypeCollectionData> specificSelectableEntityType in entityFilterConfig.SpecificSelectableEntityTypes)
								{
									m_entityBrowser.OverrideSelectableEntityTypes(specificSelectableEntityType.Key, specificSelectableEntityType.Value);
								}
							}
							if (entityFilterConfig.ExcludedEntities != null)
							{
								m_entityBrowser.ExcludedEntities.AddRange(entityFilterConfig.ExcludedEntities);
							}
							if (entityFilterConfig.RoleTypes != null)
							{
								m_entityBrowser.EntityTypes.AddRoleSubType(entityFilterConfig.RoleTypes);
							}
							m_entityBrowser.Browser.AllowSynchronizedEntities = entityFilterConfig.AllowSynchronizedEntities;
							m_entityBrowser.Browser.AreOfflineEntitiesShown = entityFilterConfig.AreOfflineEntitiesShown;
							IEntityTypeCollectionData entityTypes = entityFilterConfig.EntityTypes;
							if (entityTypes != null)
							{
								foreach (EntityType item in entityTypes)
								{
									// Types whose feature is unavailable are dropped here, before
									// the security filter below.
									if (FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable(item))
									{
										entityTypeCollectionData.Add(item, entityTypes[item].ToArray());
									}
								}
							}
							IEntityTypeCollectionData excludedEntityTypes = entityFilterConfig.ExcludedEntityTypes;
							if (excludedEntityTypes != null)
							{
								// Exclusions are gathered now and removed after the inclusion list
								// is built, so an excluded type wins over an included one.
								entityTypesToExclude.AddRange(excludedEntityTypes);
							}
							if (entityFilterConfig.SelectableEntityTypes != null)
							{
								// A non-null list replaces the selectable types entirely, keeping
								// only available ones.
								m_entityBrowser.SelectableEntityTypes.Clear();
								foreach (EntityType selectableEntityType in entityFilterConfig.SelectableEntityTypes)
								{
									if (FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable(selectableEntityType))
									{
										m_entityBrowser.SelectableEntityTypes.Add(selectableEntityType);
									}
								}
							}
						}
						else if (type.IsSubclassOf(typeof(EntityBrowserProvider)))
						{
							// A bare provider type also forces extended selection.
							m_entityBrowser.Browser.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
							m_entityBrowser.OverrideProvider((Type)objParams[i]);
						}
						continue;
					}
					if (objParams[i] is EntityType)
					{
						entityTypeCollectionData.Add((EntityType)objParams[i]);
						continue;
					}
					if (objParams[i] is Flags)
					{
						Flags flags = (Flags)objParams[i];
						// Each bit sets its switch both ways, so a cleared bit turns the feature
						// off. Flags.Default (7 = 1|2|4) turns all three on, while 12
						// (IsCheckable|ExcludeAllCardholdersGroup) leaves only checking on and
						// excludes AllCardholders.
						m_entityBrowser.Browser.AreOfflineEntitiesShown = (flags & Flags.AreOfflineEntitiesShown) == Flags.AreOfflineEntitiesShown;
						m_entityBrowser.Browser.AutoCheckParent = (flags & Flags.AutoCheckParent) == Flags.AutoCheckParent;
						m_entityBrowser.Browser.IsCheckable = (flags & Flags.IsCheckable) == Flags.IsCheckable;
						ApplyEntityExclusionFlag(flags, Flags.ExcludeAllCardholdersGroup, Guids.AllCardholders);
						ApplyEntityExclusionFlag(flags, Flags.ExcludeVisitorsGroup, Guids.Visitors);
						continue;
					}
					if (objParams[i] is WarningMode)
					{
						m_warningMode = (WarningMode)objParams[i];
					}
				}
			}
			else
			{
				// With no arguments, every EntityType whose definition is displayed and queryable
				// becomes available.
				Array values = Enum.GetValues(typeof(EntityType));
				foreach (EntityType entityType in values)
				{
					EntityTypeDefinition entityDefinition = GlobalTypes.GetEntityDefinition(entityType);
					if (entityDefinition.IsDisplayed && entityDefinition.IsQueryable)
					{
						entityTypeCollectionData.Add(entityType);
					}
				}
			}
			// The browser's list is replaced only when something was collected. With a Proxy,
			// types the security manager hides are skipped.
			if (entityTypeCollectionData.Count > 0)
			{
				m_entityBrowser.EntityTypes.Clear();
				if (Proxy != null)
				{
					foreach (EntityType entityType in entityTypeCollectionData)
					{
						if (Proxy.SecurityManager.IsEntityTypeDisplayed(entityType))
						{
							m_entityBrowser.EntityTypes.Add(entityType, entityTypeCollectionData[entityType].ToArray());
						}
					}
				}
				else
				{
					m_entityBrowser.EntityTypes.AddRange(entityTypeCollectionData);
				}
			}
			// Runs even when nothing was collected above, trimming whatever types the browser
			// already had.
			if (entityTypesToExclude.Count > 0)
			{
				m_entityBrowser.EntityTypes.RemoveRange(entityTypesToExclude);
			}
			// Hierarchical views need every remaining type to be hierarchical; an empty type list
			// leaves the flag true.
			supportsHierarchicalViews = true;
			foreach (EntityType entityType in m_entityBrowser.EntityTypes)
			{
				if (!GlobalTypes.HierarchichalEntityTypes.Contains(entityType))
				{
					supportsHierarchicalViews = false;
					break;
				}
			}
			m_entityBrowser.SupportsHierarchicalViews = supportsHierarchicalViews;
		}

		protected override void InitializeValue()
		{
			bool includedEntityExists = false;
			if (base.Value is EntityCriteria entityCriteria)
			{
				// Ids are read from a copy of the criteria, and only the original gets the browser
				// reference.
				EntityCriteria criteriaCopy = new EntityCriteria(entityCriteria);
				List<Guid> includedEntities = criteriaCopy.IncludedEntities;
				List<Guid> excludedEntities = criteriaCopy.ExcludedEntities;
				// Stored checks are pushed to the browser only when at least one included id still
				// resolves to an entity. Otherwise the browser keeps its state and the filter is
				// marked invalid.
				if (includedEntities != null && includedEntities.Count > 0)
				{
					foreach (Guid item in includedEntities)
					{
						IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(item);
						if (entity != null)
						{
							includedEntityExists = true;
							break;
						}
					}
				}
				if (includedEntityExists)
				{
					m_entityBrowser.IncludedCheckedEntities = includedEntities;
					m_entityBrowser.ExcludedCheckedEntities = excludedEntities;
				}
				entityCriteria.Browser = m_entityBrowser?.Browser;
			}
			base.IsStateValid = includedEntityExists;
			UpdateSummary();
		}

		protected override void RefreshValue()
		{
			base.RefreshValue();
			if (m_browserRefreshed)
			{
				// Built from checked items plus explicit exclusions in checkbox mode, or from the
				// selection otherwise. It is assigned only if it differs from the current Value.
				EntityCriteria entityCriteria = new EntityCriteria();
				if (m_entityBrowser.Browser.IsCheckable)
				{
					entityCriteria.IncludedEntities = new List<Guid>(m_entityBrowser.Browser.CheckedItems);
					entityCriteria.ExcludedEntities = new List<Guid>(m_entityBrowser.Browser.ExcludedCheckedItems);
				}
				else
				{
					entityCriteria.IncludedEntities = new List<Guid>(m_entityBrowser.SelectedEntities);
				}
				entityCriteria.RequiresExpansion = m_entityBrowser.Browser.RequiresExpansion;
				entityCriteria.Browser = m_entityBrowser.Browser;
				if (!entityCriteria.Equals(base.Value as EntityCriteria))
				{
					base.Value = entityCriteria;
				}
			}
		}

		protected override void UpdateWarnings()
		{
			// Warnings are rebuilt from scratch on each call.
			base.Warnings.Clear();
			if (base.IsApplied && m_entityBrowser.Browser.ViewType == typeof(EntityBrowserLogicalView))
			{
				string maxSystemsLimitReachedWarning = GetMaxSystemsLimitReachedWarning(m_entityBrowser.Browser);
				if (!string.IsNullOrEmpty(maxSystemsLimitReachedWarning))
				{
					base.Warnings.Add(new Warning(Title, maxSystemsLimitReachedWarning, restrictToPopup: true, m_warningMode));
				}
			}
			// Added when the filter is not applied, or when the system configuration entity is
			// checked with no exclusions while the browser holds more than one entity.
			if (!base.IsApplied || (m_entityBrowser.Browser.CheckedItems.Contains(Guids.SystemConfiguration) && m_entityBrowser.Browser.ExcludedCheckedItems.Count == 0 && m_entityBrowser.Browser.EntityCount > 1))
			{
				base.Warnings.Add(new Warning(Title, TLanguage.GetString(9298), m_warningMode));
			}
			// Emptiness is judged by checked items in checkbox mode and by selected entities
			// otherwise.
			if (base.IsApplied && ((m_entityBrowser.Browser.IsCheckable && m_entityBrowser.Browser.CheckedItems.Count == 0) || (!m_entityBrowser.Browser.IsCheckable && m_entityBrowser.SelectedEntities.Count == 0)))
			{
				base.Warnings.Add(new Warning(Title, TLanguage.GetString(845), m_warningMode));
			}
			if (base.IsApplied && m_entityBrowser.Browser.CheckedItems.Count > 0 && m_entityBrowser.Browser.RequiresExpansion)
			{
				// This warning is built without the filter's warning mode.
				base.Warnings.Add(new Warning(Title, TLanguage.GetString(18386)));
			}
		}

		protected override void ValidateState()
		{
			// A single Guid.Empty entry counts as invalid, like an empty list; any other non-empty
			// list is valid. A criteria whose IncludedEntities is null leaves IsStateValid
			// unchanged.
			if (base.Value is EntityCriteria entityCriteria && entityCriteria.IncludedEntities != null)
			{
				if (entityCriteria.IncludedEntities.Count == 1 && entityCriteria.IncludedEntities[0] == Guid.Empty)
				{
					base.IsStateValid = false;
					return;
				}
				if (entityCriteria.IncludedEntities.Count > 0)
				{
					base.IsStateValid = true;
					return;
				}
				if (entityCriteria.IncludedEntities.Count == 0)
				{
					base.IsStateValid = false;
					return;
				}
			}
			else
			{
				base.IsStateValid = false;
			}
		}

		protected override void RefreshIsEmpty()
		{
			if (base.Value is EntityCriteria entityCriteria)
			{
				// Empty when there are no ids or all of them are Guid.Empty. For example, [Empty,
				// Empty] is empty while [Empty, id] is not.
				bool hasNonEmptyId = entityCriteria.IncludedEntities.Any((Guid includedEntity) => Guid.Empty != includedEntity);
				base.IsEmpty = (entityCriteria.IncludedEntities.Count == 0 || !hasNonEmptyId);
			}
			else
			{
				base.IsEmpty = true;
			}
		}

		protected override void UpdateSummary()
		{
			// A first id of Guid.Empty counts as no selection, as in ValidateState's placeholder
			// case.
			if (!(base.Value is EntityCriteria entityCriteria) || entityCriteria.IncludedEntities == null || entityCriteria.IncludedEntities.Count == 0 || !base.IsApplied || entityCriteria.IncludedEntities[0].Equals(Guid.Empty))
			{
				base.Summary = null;
				base.ShortSummary = TLanguage.GetString(5712);
			}
			else if (entityCriteria.IncludedEntities.Count == 1)
			{
				// One id shows the entity's name, or null when it cannot be found. Two or more ids
				// show a localized format filled with the count.
				IBOEntity entity = base.Proxy.EntityManager.GetEntity<IBOEntity>(entityCriteria.IncludedEntities[0]);
				base.Summary = (entity?.Name);
				base.ShortSummary = base.Summary;
			}
			else
			{
				base.Summary = string.Format(TLanguage.GetString(1811), entityCriteria.IncludedEntities.Count);
				base.ShortSummary = base.Summary;
			}
		}

		private void ApplyEntityExclusionFlag(Flags flags, Flags entityExclusionFlag, Guid entityId)
		{
			if ((flags & entityExclusionFlag) == entityExclusionFlag)
			{
				// Creates the exclusion list on first use, then appends the entity id.
				if (m_entityBrowser.Browser.ExcludedEntities == null)
				{
					m_entityBrowser.Browser.ExcludedEntities = new List<Guid>();
				}
				m_entityBrowser.Browser.ExcludedEntities.Add(entityId);
			}
		}

		/// <summary>
		/// Values combine with |; Default is 7, the union of the first three bits.
		/// </summary>
		[System.Flags]
		public enum Flags
		{
			AreOfflineEntitiesShown = 1,
			AutoCheckParent = 2,
			IsCheckable = 4,
			ExcludeAllCardholdersGroup = 8,
			ExcludeVisitorsGroup = 16,
			Default = 7,
			WithCustomEntity = 32,
			ParentFirst = 64,
			Leaves = 128,
			DefaultOption = 256,
			DisplayDefaultSelectionButtons = 512,
			DisplayCameraUserGroup = 1024
		}
	}
}
