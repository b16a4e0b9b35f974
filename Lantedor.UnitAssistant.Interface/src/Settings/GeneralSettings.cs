namespace Lantedor.UnitAssistant.Interface.Settings
{
    using System.Collections.Generic;
    using Lantedor.UnitAssistant.Interface.Command;

    /// <summary>
    /// General settings are the category of setting allowing changing values that affect all the unit.
    /// </summary>
    [UarMessageModel]
    public class GeneralSettings : Settings
    {
        /// <summary>
        /// Holds no typed members; all values stay reachable only through the shared dictionary.
        /// </summary>
        public GeneralSettings(Dictionary<string, string> settingsList)
            : base(settingsList)
        {
        }
    }
}
