namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Actions
{
    using System.Reflection;

    /// <summary>
    /// Specific actions for the Hid Vertx extension.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public enum VertXSpecificActionType
    {
        QUERYEEPROM,                // Query vertx to update the EEPROM settings
        QUERYADVALUE,               // Query vertx to update the RAM settings
    }
}
