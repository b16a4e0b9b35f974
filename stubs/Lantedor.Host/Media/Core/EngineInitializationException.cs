// Stand-in for the host media stack's error of an engine that can't be created or initialized (Lantedor.Media.Core.EngineInitializationException).
using System;

namespace Lantedor.Media.Core
{
    [Serializable]
    public class EngineInitializationException : Exception
    {
        public EngineInitializationException(string message)
            : base(message)
        {
        }
    }
}
