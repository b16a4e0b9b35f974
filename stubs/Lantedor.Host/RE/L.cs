// Stand-in for the host platform's string-id table (RE.L.S: one int constant a text name). It holds no names here, so a lookup by name finds none and callers keep the name.
namespace RE
{
    public static class L
    {
        public static class S
        {
        }
    }
}
