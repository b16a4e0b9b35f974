// Stand-in for the host platform's table of text ids (Lantedor.Sentinel.Resources.Languages): each id is its own number.

namespace Lantedor.Sentinel.Resources
{
    public static class Languages
    {
        public const int i100 = 100;
        public const int i118 = 118;
        public const int i119 = 119;
        public const int i159 = 159;
        public const int i352 = 352;
        public const int i588 = 588;
        public const int i703 = 703;
        public const int i1794 = 1794;
        public const int i1805 = 1805;
        public const int i1822 = 1822;
        public const int i1823 = 1823;
        public const int i1886 = 1886;
        public const int i1887 = 1887;
        public const int i2134 = 2134;
        public const int i4918 = 4918;
        public const int i10545 = 10545;
        public const int i11509 = 11509;
        public const int i17259 = 17259;
        public const int i18204 = 18204;
        public const int i18205 = 18205;
    }
}
