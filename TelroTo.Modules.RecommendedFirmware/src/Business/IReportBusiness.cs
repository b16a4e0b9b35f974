using System;
using System.Collections.Generic;

namespace TelroTo.Modules.RecommendedFirmware.Business
{
    public interface IReportBusiness
    {
        /// <summary>
        /// Refreshes the recommended firmware versions of connected devices.
        /// </summary>
        void UpdateRecommendedFirmwareVersion();

        /// <summary>
        /// Same refresh as UpdateRecommendedFirmwareVersion, but without the is-needed check that
        /// its name refers to.
        /// </summary>
        void UpdateRecommendedFirmwareVersionWithoutIsNeeded();

        /// <summary>
        /// Send a set of unit guids (or none) to firmware hub for updating recommendation for them
        /// </summary>
        /// <param name="unitGuids">List of guids</param>
        bool UpdateUnitsRecommendation(IEnumerable<Guid> unitGuids);

        /// <summary>
        /// Reports whether firmware recommendations are supported; callers can check this before
        /// asking the hub for updates.
        /// </summary>
        bool AreFirmwareRecommendationsSupported();
    }
}
