// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Incident.IncidentDataEntry (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Incident
{
    public class IncidentDataEntry
    {
    }
}
