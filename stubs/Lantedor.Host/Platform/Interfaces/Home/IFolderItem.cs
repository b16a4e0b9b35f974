// Stand-in for the host platform's folder (task group) of the home page (Lantedor.Platform.Interfaces.Home).
using System;

namespace Lantedor.Platform.Interfaces.Home
{
    public interface IFolderItem
    {
        Guid Guid { get; }

        string Name { get; }

        /// <summary>The guids of the tasks and folders in this folder.</summary>
        System.Collections.Generic.List<Guid> Children { get; }

        /// <summary>The guid of the folder this one is in.</summary>
        Guid Parent { get; }
    }
}
