// Stand-in for the host platform's item of the user's home page tree, a task or a folder (Lantedor.Platform.Interfaces.Home).
using System;
using System.Windows.Media;
using Lantedor.Collections;

namespace Lantedor.Platform.Interfaces.Home
{
    public interface IUserHomeItem
    {
        SortableObservableCollection<IUserHomeItem> Children { get; set; }

        HomeItemType HomeItemType { get; set; }

        ImageSource Icon { get; set; }

        bool IsExpanded { get; set; }

        string Name { get; set; }

        Guid Id { get; set; }

        bool IsSelected { get; set; }

        Guid Parent { get; set; }
    }
}
