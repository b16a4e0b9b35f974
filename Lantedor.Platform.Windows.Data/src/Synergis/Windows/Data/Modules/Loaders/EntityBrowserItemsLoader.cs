/*
 * Registers entity browser item types with the entity browser service, mapping the entity type
 * named in each type's EntityBrowserItemAttribute to that item type. It works on Type objects,
 * keeps its own list of the types it registered, and caches the service after the first successful
 * lookup. Unloading removes the type from the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.EntityBrowser;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load entity browser items.
    /// </summary>
    public sealed class EntityBrowserItemsLoader : TypeLoader<IEntityBrowserItem>
    {
        /// <summary>
        /// Cached service; while null, each access repeats the lookup.
        /// </summary>
        private IEntityBrowserService m_entityBrowserService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 1700; }
        }

        private IEntityBrowserService EntityBrowserService
        {
            get
            {
                if (m_entityBrowserService == null && Workspace != null)
                {
                    m_entityBrowserService = Workspace.Services.Get<IEntityBrowserService>();
                }
                return m_entityBrowserService;
            }
        }

        /// <summary>
        /// Each type that Load registered, in order; because it is a plain list, a type loaded
        /// twice appears twice.
        /// </summary>
        private readonly IList<Type> m_entityBrowserItemTypes = new List<Type>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public EntityBrowserItemsLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <inheritdoc />
        protected override bool Load(Type type)
        {
            bool result = false;

            if (EntityBrowserService != null)
            {
                // Reflection with inherit set to false, so the attribute must be declared on the
                // type itself; the as cast yields null when no attribute is found.
                var attribute = type.GetCustomAttributes(typeof(EntityBrowserItemAttribute), false).FirstOrDefault() as EntityBrowserItemAttribute;
                if (attribute != null)
                {
                    m_entityBrowserItemTypes.Add(type);

                    // The attribute names a single entity type, which is mapped to this item type.
                    EntityBrowserService.RegisterItem(attribute.EntityType, type);
                    result = true;
                }
            }

            return result;
        }

        /// <inheritdoc />
        protected override bool Unload(Type type)
        {
            bool result = false;

            // Succeeds whenever the service exists, regardless of the type's attributes.
            if (EntityBrowserService != null)
            {
                EntityBrowserService.UnregisterItem(type);
                result = true;
            }

            return result;
        }
    }
}
