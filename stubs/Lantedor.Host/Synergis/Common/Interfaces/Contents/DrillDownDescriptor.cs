// Stand-in for the host platform's description of a drill-down a content offers.
namespace Lantedor.Synergis.Common.Interfaces.Contents
{
    public class DrillDownDescriptor
    {
    }
}
