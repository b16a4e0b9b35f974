// Told by the host when the units a role hosts change.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IHostingChangeAware
    {
        void OnHostingChanged(Guid unit, bool hosted);
    }
}
