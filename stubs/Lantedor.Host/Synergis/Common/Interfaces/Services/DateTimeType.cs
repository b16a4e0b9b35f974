// Stand-in for the host platform's kind of an entity time (how the time zone service shows it).

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public enum DateTimeType
    {
        None = 0,
    }
}
