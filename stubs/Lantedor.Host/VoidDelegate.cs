// Stand-in for the host platform's callback delegates (Lantedor.VoidDelegate and its generic forms of one to three arguments).
using System;

namespace Lantedor
{
    public delegate void VoidDelegate();

    public delegate void VoidDelegate<in T>(T arg);

    public delegate void VoidDelegate<in T1, in T2>(T1 arg1, T2 arg2);

    public delegate void VoidDelegate<in T1, in T2, in T3>(T1 arg1, T2 arg2, T3 arg3);
}
