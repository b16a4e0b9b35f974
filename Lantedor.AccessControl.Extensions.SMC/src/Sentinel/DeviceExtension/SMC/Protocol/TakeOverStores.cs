using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Makes the role the owner of the unit's stores (credentials, guards), replacing a previous owner.
    /// </summary>
    public static class TakeOverStores
    {
        public static IRequest Create(Guid roleGuid)
            => new Request(DateTime.UtcNow, Method.Post, $"/Stores/TakeOver?owner={roleGuid}", RequestSettings.Default);
    }
}
