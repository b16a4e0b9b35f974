// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Entities.IThreatLevelItem (an item of a threat-level list; 034's ThreatLevelItem implements it, no member of it is called).
namespace Lantedor.Synergis.Common.Interfaces.Entities
{
    public interface IThreatLevelItem
    {
    }
}
