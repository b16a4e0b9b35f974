using System;

namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    /// <summary>
    /// Provides parameters of ptzio commands
    /// </summary>
    public class PtzSpecificCommandEventsArgs : EventArgs
    {
        /// <summary>
        /// First integer parameter of ptzio commands
        /// </summary>
        public int Arg1 { get; set; }

        /// <summary>
        /// Second integer parameter of fluid motion commands
        /// </summary>
        public int Arg2 { get; set; }
    }
}
