// Stand-in for the host platform's access grant reasons.
using System;

namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum AccessPointGrantedEventSubType
    {
        Other = 0,
    }
}
