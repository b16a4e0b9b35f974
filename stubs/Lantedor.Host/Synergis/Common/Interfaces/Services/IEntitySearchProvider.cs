// Stand-in for the host platform's provider of entity search results.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Query;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IEntitySearchProvider
    {

        event EventHandler<EntityQueryCompletedEventArgs> SearchCompleted;

        bool AlreadySubscribeToSearchCompleted { get; }

        string IdColumnName { get; }

        IFieldCollection Fields { get; }

        ISearchFilter SearchFilter { get; }

        IQuery Query { get; }

        int Page { get; set; }

        int PageSize { get; set; }

        StringSearchMode SearchMode { get; set; }

        IEntityTypeCollectionData EntityTypes { get; set; }

        IList<ExternalSystemType> EntityOwnerTypes { get; set; }

        void PrefetchEntities(List<Guid> entities);

        void ResetQuery();

        void LaunchQuery();

        void FillQuery();

        void ClearSearchFields();

        void AddSearchFields(List<ISearchCriteria> searchFields);
    }
}
