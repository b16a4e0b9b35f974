// Stand-in for the host platform's access grant reasons.
using System;

namespace Lantedor.Synergis.Common.Config.Enumerations
{
    public enum AccessPointGrantedEventSubType
    {
        Other = 0,
    }
}
