// Stand-in for the host platform's settings of a module on a Mercury controller: its port and address on it (-1 when none), its power input and the doors it serves.
using Lantedor.AccessControl.Common.Enumerations;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryInterfaceXml : InterfaceModuleSpecificXmlBase, IInterfaceModuleSpecificXml
    {
        public int Address { get; set; } = -1;

        /// <summary>The port number on the controller (see MercuryInterfaceHelper).</summary>
        public int Port { get; set; }

        public PowerInputMeaning PowerInputMeaning { get; set; }

        public int DoorNumberLowRange { get; set; }

        public int DoorLockCount { get; set; }
    }
}
