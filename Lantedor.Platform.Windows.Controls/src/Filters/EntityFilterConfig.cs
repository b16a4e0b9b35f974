/*
 * Supplies the defaults that EntityFilter.SetParameters applies when a subclass type is passed to
 * it. Subclasses override only what they change, and SetParameters creates them through Activator.
 * Null-returning properties make SetParameters skip that setting.
 */
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Filters
{
	public abstract class EntityFilterConfig
	{
		public virtual bool AllowSynchronizedEntities => true;

		public virtual bool AreOfflineEntitiesShown => true;

		public virtual bool AutoCheckParent => true;

		public virtual Type BrowserViewType => null;

		public virtual Dictionary<EntityType, Type> SpecificBrowserViewTypes => null;

		public virtual Dictionary<EntityType, IEntityTypeCollectionData> SpecificSelectableEntityTypes => null;

		public virtual IEntityTypeCollectionData EntityTypes => null;

		public virtual List<Guid> ExcludedEntities => null;

		public virtual IEntityTypeCollectionData ExcludedEntityTypes => null;

		public virtual bool IsCheckable => true;

		public virtual bool IncludeSystemConfig => true;

		public virtual IList<EntityType> SelectableEntityTypes => null;

		public virtual SelectionMode SelectionMode => SelectionMode.Extended;

		/// <summary>
		/// Returns a new empty list on each read, which SetParameters passes to AddRoleSubType.
		/// </summary>
		public virtual List<Guid> RoleTypes => new List<Guid>();
	}
}
