// Stand-in for the host platform's callback delegates (Lantedor.VoidDelegate, Lantedor.VoidDelegate<T>, Lantedor.VoidDelegate<T1, T2>).
using System;

namespace Lantedor
{
    public delegate void VoidDelegate();

    public delegate void VoidDelegate<in T>(T arg);

    public delegate void VoidDelegate<in T1, in T2>(T1 arg1, T2 arg2);
}
