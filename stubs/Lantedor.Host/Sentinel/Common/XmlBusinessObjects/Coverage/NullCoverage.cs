// Stand-in for the host platform's coverage of nothing (what a schedule of an unknown kind covers).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class NullCoverage : CoverageBase
    {
        /// <summary>No dated span: nothing of it lies ahead.</summary>
        public override CoverageType CoverageType => CoverageType.Specific;

        internal override IEnumerable<KeyValuePair<long, long>> RangesOf(DateTime day) => Enumerable.Empty<KeyValuePair<long, long>>();
    }
}
