namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation
{
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

    /// <summary>
    /// Translates an access point RelayNumber into an integer compatible wiht the Vertx API.
    /// Protiva SDK relay number scheme uses an unsigned 32 bit int with the format 0xBBIIIRRR where 
    ///     B = Board (Main board is board 0).
    ///     I = Interface ID.
    ///     R = Relay number on the board.
    /// </summary>
    public delegate uint TranslateDeviceIdDelegate(IReader oReader);
}
