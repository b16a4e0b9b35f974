// Stand-in for the host platform's answer of how far a coverage covers a time range.
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public enum OverlapType
    {
        None,
        Partial,
        Full,
    }
}
