// Stand-in for the host platform's dashboard widget category.
using System;

namespace Lantedor.Platform.Interfaces
{
    public interface IWidgetCategory
    {
        string Name { get; }

        Guid Id { get; }

        int Priority { get; }
    }
}
