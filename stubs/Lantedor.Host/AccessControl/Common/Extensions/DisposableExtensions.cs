// Stand-in for the host platform's dispose helper.
using System;

namespace Lantedor.AccessControl.Common.Extensions
{
    public static class DisposableExtensions
    {
        /// <summary>Disposes the object when it is disposable; null is allowed.</summary>
        public static void SafeDispose(this object o)
        {
            (o as IDisposable)?.Dispose();
        }
    }
}
