// Stand-in for the host platform's request to add (enrol) a unit.
using System;
using System.Runtime.Serialization;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.Unit
{
    [DataContract]
    public abstract class AddUnitInfo
    {
        protected AddUnitInfo()
        {
        }

        /// <summary>A unit at <paramref name="address"/>:<paramref name="port"/> of the given extension type.</summary>
        protected AddUnitInfo(string address, int port, byte extensionType)
        {
            UnitEndpoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(address), port);
            ExtensionType = extensionType;
        }

        [DataMember]
        public System.Net.IPEndPoint UnitEndpoint { get; set; }

        [DataMember]
        public byte ExtensionType { get; set; }

        /// <summary>The privilege a user needs to add such a unit.</summary>
        public abstract Privilege RequiredPrivilege { get; }

        /// <summary>The kind of unit added.</summary>
        [DataMember]
        public byte UnitType { get; set; }

        /// <summary>The unit's IP address as text (null without an endpoint).</summary>
        public string Address => UnitEndpoint?.Address.ToString();
    }
}
