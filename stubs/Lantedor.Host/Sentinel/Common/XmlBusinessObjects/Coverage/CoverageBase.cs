// Stand-in for the host platform's schedule coverage base.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public abstract class CoverageBase : ICoverage
    {
    }
}
