// Stand-in for the host platform's Lantedor.Directory.Proxy.Helpers.PasswordComplexitySettingsHelper (reads the password rules from the system's advanced security settings).
using System.Xml.Linq;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class PasswordComplexitySettingsHelper
    {
        /// <summary>The rules stored as elements named after the settings' properties; a rule not stored is 0.</summary>
        public static PasswordComplexitySettings Convert(IBOSystemConfiguration configuration)
        {
            var settings = new PasswordComplexitySettings();
            string xml = configuration?.GetSystemConfigElement(SystemConfigurationType.AdvancedSecuritySettings);
            if (string.IsNullOrEmpty(xml))
                return settings;
            XElement root = XElement.Parse(xml);
            settings.MinimumLength = Read(root, nameof(settings.MinimumLength));
            settings.MinimumUppercaseCount = Read(root, nameof(settings.MinimumUppercaseCount));
            settings.MinimumLowercaseCount = Read(root, nameof(settings.MinimumLowercaseCount));
            settings.MinimumDigitCount = Read(root, nameof(settings.MinimumDigitCount));
            settings.MinimumSpecialCount = Read(root, nameof(settings.MinimumSpecialCount));
            return settings;
        }

        private static int Read(XElement root, string name)
        {
            var element = root.Element(name);
            return element != null && int.TryParse(element.Value, out int value) ? value : 0;
        }
    }
}
