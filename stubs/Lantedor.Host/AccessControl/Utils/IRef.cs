// Stand-in for the host platform's swappable reference.
using System;

namespace Lantedor.AccessControl.Utils
{
    public interface IRef<T>
    {
        T Value { get; }
        /// <summary>Atomically replaces the value with <c>f(old)</c> and returns the old value.</summary>
        T Swap(Func<T, T> f);
    }
}
