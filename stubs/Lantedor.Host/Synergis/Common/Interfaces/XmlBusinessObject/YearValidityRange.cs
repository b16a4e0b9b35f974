// Stand-in for the host platform's range of days in a year (first and last month and day).

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class YearValidityRange
    {
        public int FirstMonth { get; set; }

        public int FirstDay { get; set; }

        public int LastMonth { get; set; }

        public int LastDay { get; set; }
    }
}
