// No file of the tree holds these addresses apart from the few 022's EEPROMConstants gives: the
// rest are the tree's own, laid out one after another in the order first listed, sized as read and
// written, so no two settings share a byte. They are not a real unit's: the drivers talk to the unit stand-in only.
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    /// <summary>
    /// EEPROM addresses of the Edge defaults set by EepromDefaultValueInitializer; each holds a 16-bit value.
    /// </summary>
    public enum SettingAddresses : ushort
    {
        AddressForAtoDReader1Config = 205,
        AddressForAtoDReader1HRUL = 207,
        AddressForAtoDReader1HRLL = 209,
        AddressForAtoDReader1LRUL = 211,
        AddressForAtoDReader1LRLL = 213,
        AddressForConfigurationCLService = 215,
        AddressForAtoDReader2Config = 217,
        AddressForAtoDReader2HRUL = 219,
        AddressForAtoDReader2HRLL = 221,
        AddressForAtoDReader2LRUL = 223,
        AddressForAtoDReader2LRLL = 225,
        AddressForConfigurationCLService2 = 227,
        AddressForInput3HRUL = 229,
        AddressForInput3HRLL = 231,
        AddressForInput3LRUL = 233,
        AddressForInput3LRLL = 235,
        AddressForConfiguringInput3 = 237,
        AddressForInput4HRUL = 239,
        AddressForInput4HRLL = 241,
        AddressForInput4LRUL = 243,
        AddressForInput4LRLL = 245,
        AddressForConfiguringInput4 = 247,
        AddressForInput5HRUL = 249,
        AddressForInput5HRLL = 251,
        AddressForInput5LRUL = 253,
        AddressForInput5LRLL = 255,
        AddressForConfiguringInput5 = 257,
        AddressForReadersControlTimeout = 259,
        AddressForOnDurationOfTheBuzzer = 261,
        AddressForFADelayOutput = 263,
        AddressForFAPulseRate = 265,
        AddressForRoutingOutput0 = 267,
        AddressForOutput9Configuration = 269,
        AddressForOutput9OnTime = 271,
        AddressForIP = 273,
        AddressForDHCP = 275,
        AddressForDHCPTimeout = 277,
        AddressForSubnet = 279,
        AddressForGateway = 281,
        AddressForPrimaryDNS = 283,
        AddressForBackupDNS = 285,
    }
}
