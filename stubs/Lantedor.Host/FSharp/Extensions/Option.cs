// Stand-in for the host platform's F# helpers (Lantedor.FSharp.Extensions): an F# option from a value that may be null.
using Microsoft.FSharp.Core;

namespace Lantedor.FSharp.Extensions
{
    public static class Option
    {
        public static FSharpOption<T> maybeNull<T>(T value) where T : class
            => value == null ? FSharpOption<T>.None : FSharpOption<T>.Some(value);
    }
}
