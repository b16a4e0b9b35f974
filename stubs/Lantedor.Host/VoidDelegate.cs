// Stand-in for the host platform's callback delegates (Lantedor.VoidDelegate, Lantedor.VoidDelegate<T>).
using System;

namespace Lantedor
{
    public delegate void VoidDelegate();

    public delegate void VoidDelegate<in T>(T arg);
}
