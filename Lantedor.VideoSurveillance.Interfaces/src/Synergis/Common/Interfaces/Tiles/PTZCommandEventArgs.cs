using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Arguments for a <see cref="PTZCommandRequested"/> event.
    /// </summary>
    public sealed class PTZCommandEventArgs : EventArgs
    {
        /// <summary>
        /// The fields are readonly, so the command and its arguments are fixed at construction and
        /// stay the same for every handler of the event.
        /// </summary>
        private readonly VideoPTZCommand m_ptzCommand;
        private readonly int m_arg1;
        private readonly int m_arg2;

        /// <summary>
        /// Gets ptz command to execute.
        /// </summary>
        public VideoPTZCommand PTZCommand
        {
            get
            {
                return m_ptzCommand;
            }
        }

        /// <summary>
        /// Gets custom argument 1.
        /// </summary>
        public int Arg1
        {
            get
            {
                return m_arg1;
            }
        }

        /// <summary>
        /// Gets custom argument 2.
        /// </summary>
        public int Arg2
        {
            get
            {
                return m_arg2;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PTZCommandEventArgs" /> class.
        /// </summary>
        public PTZCommandEventArgs()
        {
            // The parameterless form gives the enum default and zero for both arguments. That is
            // the same as calling the other constructor with default values.
            m_ptzCommand = default(VideoPTZCommand);
            m_arg1 = 0;
            m_arg2 = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PTZCommandEventArgs" /> class.
        /// </summary>
        /// <param name="ptzCommand">PTZ command to execute.</param>
        /// <param name="arg1">Custom argument 1 (Optional).</param>
        /// <param name="arg2">Custom argument 2 (Optional).</param>
        public PTZCommandEventArgs(VideoPTZCommand ptzCommand, int arg1, int arg2)
        {
            // The meaning of arg1 and arg2 depends on the command. They are passed on without any
            // range check.
            m_ptzCommand = ptzCommand;
            m_arg1 = arg1;
            m_arg2 = arg2;
        }
    }
}
