// Stand-in for the host platform's output behaviour (how an output is driven: state, pulse, periodic).
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior
{
    public class XmlOutputBehavior
    {
        public enum EOutputBehaviorType
        {
            State = 0,
            Pulse,
            Periodic,
        }
    }
}
