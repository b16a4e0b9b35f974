// Stand-in for the host platform's output behaviour (how an output is driven: on or off state, pulse, periodic),
// kept as XML; times in milliseconds, the duty cycle in percent.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior
{
    public class XmlOutputBehavior
    {
        public enum EOutputBehaviorType
        {
            StateActive,
            StateInactive,
            Pulse,
            Periodic,
            // The names the output behaviour entities give the two states.
            OnState = StateActive,
            OffState = StateInactive,
        }

        /// <summary>The output on, with no delay (a new instance each time).</summary>
        public static XmlOutputBehavior On => new XmlOutputBehavior { OutputBehaviorType = EOutputBehaviorType.StateActive };

        /// <summary>The output off, with no delay (a new instance each time).</summary>
        public static XmlOutputBehavior Off => new XmlOutputBehavior { OutputBehaviorType = EOutputBehaviorType.StateInactive };

        public EOutputBehaviorType OutputBehaviorType { get; set; }

        /// <summary>Before the output changes.</summary>
        public int Delay { get; set; }

        /// <summary>How long a pulse or a periodic output lasts (-1: until stopped).</summary>
        public int Duration { get; set; }

        /// <summary>One on-and-off cycle of a periodic output.</summary>
        public int Period { get; set; }

        /// <summary>The part of a period the output is on, in percent.</summary>
        public int Duty { get; set; }

        public static XmlOutputBehavior Deserialize(string xml) => XmlText.Deserialize<XmlOutputBehavior>(xml);
    }
}
