/*
 * Service contract adding one update call to IService, plus disposal through IDisposable.
 */
using TelroTo.Modules.Core.Services;
using System;

namespace TelroTo.Modules.RecommendedFirmware.Services
{
    public interface IRecommendedFirmwareService : IService, IDisposable
    {
        void UpdateRecommendedFirmware();
    }
}
