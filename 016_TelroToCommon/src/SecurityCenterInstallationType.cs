namespace TelroTo.Common
{
    public enum SecurityCenterInstallationType
    {
        /// <summary>
        /// Values 9 to 11 are the individual CompPack entries. Add new ones with explicit numbers.
        /// </summary>
        All = 0,
        Client = 1,
        ConfigTool = 2,
        Directory = 3,
        SecurityDesk = 4,
        Server = 5,
        ExpansionServer = 6,
        SimpleServer = 7,
        CompPacks = 8,
        CompPack46 = 9,
        CompPack47 = 10,
        CompPack48 = 11
    }
}
