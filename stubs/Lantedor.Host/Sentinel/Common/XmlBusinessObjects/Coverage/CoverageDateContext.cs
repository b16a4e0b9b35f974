// Stand-in for the host platform's reference date of a coverage's flattening (the day a repeating coverage is laid on).
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class CoverageDateContext
    {
        private CoverageDateContext(DateTime date) { Date = date; }

        public DateTime Date { get; }

        public static CoverageDateContext FromDateTime(DateTime dateTime) => new CoverageDateContext(dateTime);
    }
}
