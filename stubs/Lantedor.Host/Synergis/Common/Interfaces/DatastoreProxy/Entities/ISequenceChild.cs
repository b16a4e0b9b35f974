// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ISequenceChild (not in this tree): one step of a camera sequence.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ISequenceChild
    {
        /// <summary>The camera shown at this step.</summary>
        Guid Entity { get; }

        /// <summary>The PTZ command run on the camera at this step.</summary>
        PatternPresetCommand Command { get; }

        /// <summary>The preset or pattern number the command takes.</summary>
        int CommandNumber { get; }
    }
}
