// Stand-in for the host platform's folder (task group) of the home page (Lantedor.Platform.Interfaces.Home).
using System;

namespace Lantedor.Platform.Interfaces.Home
{
    public interface IFolderItem
    {
        Guid Guid { get; }

        string Name { get; }
    }
}
