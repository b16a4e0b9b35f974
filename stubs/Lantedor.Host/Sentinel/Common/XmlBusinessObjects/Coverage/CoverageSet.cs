// Stand-in for the host platform's set of coverages, combined as one (the union of what each covers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class CoverageSet
    {
        private readonly List<CoverageBase> m_coverages;

        public CoverageSet(IEnumerable<CoverageBase> coverages)
        {
            m_coverages = coverages.Where(c => c != null).ToList();
        }

        /// <summary>What the set covers less what the other set covers, as dated spans on the window's days from start.</summary>
        public SpecificCoverage Substract(CoverageSet other, DateTime start, TimeSpan window)
            => Union(start, window).Substract(other.Union(start, window));

        private SpecificCoverage Union(DateTime start, TimeSpan window)
            => m_coverages.Aggregate(new SpecificCoverage(), (union, c) => SpecificCoverage.Merge(union, c.ConvertToSpecific(start, window)));
    }
}
