namespace TelroTo.Common
{
    public enum GusType
    {
        /// <summary>
        /// Master is 0 and therefore the default.
        /// </summary>
        Master = 0,
        Slave = 1,
        Standalone = 2,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        LegacyMasterGus = 3,
        MASTER = Master,
        Main = Master,
        MainGus = Master,
        // GusTypeManager names the master, an enrolled slave and a slave on its own by these names.
        MainStandalone = Master,
        Nimbus = 5,
        None = 6,
        SlaveGus = Slave,
        SlaveStandalone = Standalone,
        SlaveWithMain = Slave
    }
}
