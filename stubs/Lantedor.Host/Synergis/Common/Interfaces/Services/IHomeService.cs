// Stand-in for the host workspace's home page service (its task groups).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IHomeService : IService
    {
        List<IFolderItem> PrivateTaskGroup { get; }

        List<IFolderItem> PublicTaskGroup { get; }

        event EventHandler FolderModified;

        event EventHandler FavoritesAndRecentItemsRefreshed;

        Guid CurrentFolderId { get; set; }

        bool IsPublicTaskActive { get; }

        IEnumerable<string> AdditionnalInstalledComponents { get; }

        ObservableCollection<IHomeItem> FavoritesItems { get; }

        ReadOnlyObservableCollection<IHomeItem> RecentlyUsedItems { get; }

        void BuildPrivateTreeViewHierarchy();

        Task BuildPublicTreeViewHierarchyAsync();

        void BuildPrivateHomeItemHierarchy();

        Task BuildPublicHomeItemHierarchyAsync();

        void Register(IHomeItem item, int groupPriority);

        void UnRegister(IHomeItem item);

        void Refresh();

        bool RetrieveSortedByPrivate();

        bool RetrieveSortedByPublic();

        void AddRecentlyUsed(Guid id);

        void ClearRecentlyUsed();

        void AddFavorite(IHomeItem item, int index);

        void RemoveFavorite(IHomeItem item);

        void MoveFavorite(int oldIndex, int newIndex);

        void ClearFavorites();

        bool ContainsFavorite(Guid homeId);

        bool DeleteFolder(Guid folderId);

        bool RenameFolder(Guid folderId, string name);

        void MoveUserTaskGroup(Guid folderId, Guid destinationId);

        Task MoveUserTaskAsync(Guid taskId, Guid destinationId, Guid currentTaskGroupLocation);

        /// <summary>Saves whether the tasks of that scope are sorted by type (the scope enum is the data part's UserTaskScope, which this assembly cannot see).</summary>
        void SaveSortByTasks<TScope>(bool isSortedByType, TScope scope) where TScope : struct, Enum;
    }
}
