// Stand-in for the host platform's state filter of an entity query (states that must be on / off).
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class StateFilter
    {
        public List<States> MustBeOn { get; } = new List<States>();

        public List<States> MustBeOff { get; } = new List<States>();

        public void StateMustBeOn(States state)
        {
            MustBeOff.Remove(state);
            if (!MustBeOn.Contains(state)) MustBeOn.Add(state);
        }

        public void StateMustBeOff(States state)
        {
            MustBeOn.Remove(state);
            if (!MustBeOff.Contains(state)) MustBeOff.Add(state);
        }
    }
}
