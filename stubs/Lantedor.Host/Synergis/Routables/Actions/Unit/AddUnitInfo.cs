// Stand-in for the host platform's request to add (enrol) a unit.
using System;
using System.Runtime.Serialization;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.Unit
{
    [DataContract]
    public abstract class AddUnitInfo
    {
        /// <summary>The privilege a user needs to add such a unit.</summary>
        public abstract Privilege RequiredPrivilege { get; }
    }
}
