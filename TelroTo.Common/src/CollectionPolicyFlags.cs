/*
 * Each member is a distinct power of two, so they combine by OR; no member is zero.
 */
using System;

namespace TelroTo.Common
{
    [Flags]
    public enum CollectionPolicyFlags
    {
        Off = 1,
        Anonymous = 2,
        On = 4
    }
}
