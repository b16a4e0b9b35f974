using System;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// A video unit extension (vendor driver) installed on an archiver, with its settings.
    /// </summary>
    public interface IExtension
    {
        OmnicastExtensionType ExtensionType { get; }

        string AdvancedSettings { get; set; }

        string SpecificSettings { get; set; }

        bool RefuseUnsecureAuthentication { get; set; }

        Guid OmnicastGuid { get; set; }

        bool IsPrimaryArchiver { get; set; }

        /// <summary>
        /// Whether several instances (each on its own discovery port) may be installed.
        /// </summary>
        bool CanHaveMultipleInstance { get; }

        int DiscoveryPort { get; }

        /// <summary>
        /// The extension's settings as Omnicast persistence XML.
        /// </summary>
        string ToOmnicastXml(uint indentLevel, uint indentSpaces);
    }
}
