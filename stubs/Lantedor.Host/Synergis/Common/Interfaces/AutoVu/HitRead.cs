// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.AutoVu.HitRead (a hit and the plate reads that raised it).
using System;

namespace Lantedor.Synergis.Common.Interfaces.AutoVu
{
    public class HitRead
    {
        public Guid Id { get; set; }

        public DateTime Timestamp { get; set; }

        public PlateRead[] PlatesRead { get; set; }

        public WatermarkState Watermark { get; set; }
    }
}
