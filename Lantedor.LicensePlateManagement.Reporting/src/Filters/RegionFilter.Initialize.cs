using System.Linq;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    public partial class RegionFilter
    {
        /// <summary>
        /// Rebuilds the listed regions from the criteria and draws them on the map: the id map is
        /// emptied first (a Reset of the list does not touch it), then each region of the criteria
        /// is listed and handed to the engine. Listing comes first, so a RegionAdded event the
        /// engine raises at once finds the region known and adds nothing.
        /// </summary>
        private void InternalInitialize()
        {
            if (m_criteria == null)
            {
                return;
            }

            m_isInitializing = true;
            m_regions.Clear();
            Regions.Clear();
            foreach (IPolygon region in m_criteria.Regions.ToList())
            {
                if (region == null || m_regions.ContainsKey(region.UniqueId))
                {
                    continue;
                }

                Regions.Add(new RegionItem(region.UniqueId, region, string.Format(TLanguage.GetString(TLID.RegionFormat), region.Name)));
                m_mapEngine?.AddRegion(region.UniqueId, region);
            }

            m_isInitializing = false;
            ValidateState();
        }
    }
}
