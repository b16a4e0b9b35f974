// Stand-in for the host platform's schedule coverage contract.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public interface ICoverage
    {
    }
}
