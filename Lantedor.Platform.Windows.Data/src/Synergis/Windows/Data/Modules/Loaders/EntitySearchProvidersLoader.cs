/*
 * Registers entity search provider types with the search service, using the entity types listed in
 * each type's EntitySearchProviderAttribute. The search service is cached after the first
 * successful lookup. Unloading removes the provider type from the service.
 */
using System;

using Lantedor.Extensions;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Search;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load entity search providers.
    /// </summary>
    public sealed class EntitySearchProvidersLoader : TypeLoader<IEntitySearchProvider>
    {
        /// <summary>
        /// Cached service; while null, each access asks the workspace again.
        /// </summary>
        private ISearchService m_searchService;

        /// <inheritdoc />
        public override int Priority
        {
            get { return 1100; }
        }

        private ISearchService SearchService
        {
            get
            {
                if (m_searchService == null && Workspace != null)
                {
                    m_searchService = Workspace.Services.Get<ISearchService>();
                }

                return m_searchService;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public EntitySearchProvidersLoader(IWorkspace workspace) : base(workspace)
        {
        }

        /// <inheritdoc />
        protected override bool Load(Type type)
        {
            bool result = false;

            // The service check comes first, so the attribute is not read while no search service
            // exists. A single registration call covers every entity type the attribute lists, and
            // a type without the attribute returns false.
            if ((SearchService != null) && type.TryGetFirstAttribute(out EntitySearchProviderAttribute attribute, true))
            {
                SearchService.RegisterEntitySearchProvider(attribute.EntityTypes, type);
                result = true;
            }

            return result;
        }

        /// <inheritdoc />
        protected override bool Unload(Type type)
        {
            bool result = false;

            // Returns true whenever the service is available, without checking the type's
            // attribute.
            if (SearchService != null)
            {
                SearchService.UnregisterEntitySearchProvider(type);
                result = true;
            }

            return result;
        }
    }
}
