// Stand-in for the host's Lantedor.LicensePlateManagement.Interfaces.Images.LegacyHitsPlateReadInfo (a hit's plate read on a federated site older than 5.6: its images are asked for by read).
using System;
using Lantedor.Synergis.Common.Interfaces.AutoVu;

namespace Lantedor.LicensePlateManagement.Interfaces.Images
{
    public class LegacyHitsPlateReadInfo : PlateReadInfo
    {
        public LegacyHitsPlateReadInfo(Guid readId, DateTime hitTimestamp, PlateRead plateRead)
            : base(readId, hitTimestamp, plateRead)
        {
        }
    }
}
