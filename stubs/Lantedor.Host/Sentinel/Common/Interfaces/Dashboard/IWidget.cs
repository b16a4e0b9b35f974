// Stand-in for the host platform's dashboard widget.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public interface IWidget
    {
    }
}
