// Stand-in for the host platform's settings of a Mercury lock interface (wireless lock gateway): the lock's number, its router and address.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public class MercuryLockInterfaceXml : MercuryInterfaceXml
    {
        public int DoorLockNumber { get; set; } = -1;

        public int Router { get; set; }

        public string IPAddress { get; set; }
    }
}
