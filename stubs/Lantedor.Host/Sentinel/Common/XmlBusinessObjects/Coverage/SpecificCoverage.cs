// Stand-in for the host platform's coverage over specific date spans.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class SpecificCoverage : CoverageBase
    {
    }
}
