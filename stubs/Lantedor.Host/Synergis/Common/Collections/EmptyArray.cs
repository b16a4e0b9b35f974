// Stand-in for the host platform's shared empty array of a type (Lantedor.Synergis.Common.Collections.EmptyArray<T>).
namespace Lantedor.Synergis.Common.Collections
{
    public static class EmptyArray<T>
    {
        public static readonly T[] Instance = new T[0];
    }
}
