// Stand-in for the host platform's marker of an object whose changes are audited.
using System;

namespace Lantedor.Platform.Audit
{
    public interface IAuditable
    {
    }
}
