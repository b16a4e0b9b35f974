namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// ROM address definitions
    /// </summary>
    public class ROM
    {
        /// <summary>
        /// Virtual address for the interface type ROM
        /// </summary>
        public const ushort InterfaceType = 0x7FF0;

        /// <summary>
        /// Virtual address for the interface (application) version ROM
        /// </summary>
        public const ushort InterfaceAppVersion = 0x7FF7;
    }
}
