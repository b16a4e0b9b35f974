// Stand-in for the host platform's copy-configuration provider (copies settings of one entity to others).
using System;

namespace Lantedor.Synergis.Common.Interfaces.CopyConfig
{
    public interface ICopyConfigProvider
    {
    }
}
