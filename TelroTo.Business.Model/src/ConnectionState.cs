namespace TelroTo.Business.Model
{
    public enum ConnectionState
    {
        /// <summary>
        /// None is the default value, before any state is known.
        /// </summary>
        None = 0,
        Disconnected = 1,
        Connected = 2,
        // The slave is online while it is connected to the master hub.
        Online = Connected
    }
}
