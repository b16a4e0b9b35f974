/*
 * Registers the map module's audit attributes with the base loader and defines three small
 * formatters for map ownership audits. AddAuditAttributes pairs each property GUID string with an
 * integer value and a formatter type through the inherited AddAuditAttribute, so an audit recorded
 * under that GUID is rendered by that formatter. Several GUIDs share
 * AuditFormatterMapObjectEdited, which tells them apart by property id in its own Translate. The
 * three formatters below derive from AuditFormatterEntityOwnership and only supply
 * GenerateMessage, filling a localized format string with the two names they receive.
 */
using Lantedor.Directory.Proxy.Audit;
using Lantedor.Platform.Audit;
using Lantedor.Platform.Audit.Formatters;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.Audit
{
    /// <summary>
    /// Class responsible to Map module Audit formatters addition.
    /// </summary>
    public class AuditFormatterLoader : AuditFormatterLoaderBase
    {
        /// <summary>
        /// Well Known audit attribute used to format Map objects.
        /// </summary>
        public override void AddAuditAttributes()
        {
            AddAuditAttribute(new CustomAuditAttribute("2C3D6111-56CF-410C-9FDA-55BC59EA99F1", 4794, typeof(AuditFormatterMapObjectAdded)));
            AddAuditAttribute(new CustomAuditAttribute("F7FA7789-A7F0-47B4-837A-7910B0F97577", 4794, typeof(AuditFormatterMapObjectRemoved)));

            // These five GUIDs are the same literals that AuditFormatterMapObjectEdited emits in
            // GenerateAudits and switches on in Translate; changing one here without changing it
            // there leaves those audits without the matching formatter or message.
            AddAuditAttribute(new CustomAuditAttribute("4DDC8E4D-C063-42EE-A5F4-B254B9C4D3DF", 4794, typeof(AuditFormatterMapObjectEdited)));
            AddAuditAttribute(new CustomAuditAttribute("F4EC70CA-EB69-429C-85E0-944D22498668", 4794, typeof(AuditFormatterMapObjectEdited)));
            AddAuditAttribute(new CustomAuditAttribute("0CE04725-3CCA-49B1-AC12-D3F9FE4260FC", 4794, typeof(AuditFormatterMapObjectEdited)));
            AddAuditAttribute(new CustomAuditAttribute("B907DC6B-6A73-4939-B6A7-73AD60502B7A", 4794, typeof(AuditFormatterMapObjectEdited)));
            AddAuditAttribute(new CustomAuditAttribute("ACC6522E-63D2-4613-A763-CF0A1FB69FCC", 4794, typeof(AuditFormatterMapObjectEdited)));

            AddAuditAttribute(new CustomAuditAttribute("B8134BBF-5677-401C-94F4-3B8D46143FD8", 11719, typeof(AuditFormatterMapProvider)));
            AddAuditAttribute(new CustomAuditAttribute("95959B37-5582-4DBD-9A28-EADBDCF915C0", 11707, typeof(AuditFormatterSpecificMaps)));    // Specific maps
            AddAuditAttribute(new CustomAuditAttribute("C13BDA18-12E0-4128-8E35-3FE56BD4BC66", 3335, typeof(AuditFormatterMapViewPresets)));   // View Presets
            AddAuditAttribute(new CustomAuditAttribute("C265B6DD-6AB8-4FD5-A1FB-0FF3B290EC94", 11707, typeof(AuditFormatterMapLayers)));
            AddAuditAttribute(new CustomAuditAttribute("{AF579EB4-14F4-42E2-B86C-343037E3D088}", 4794, typeof(AuditFormatterMapFloorAdded)));
            AddAuditAttribute(new CustomAuditAttribute("{B6FA123C-4DF1-42AB-8C47-BE4FB40769A9}", 4794, typeof(AuditFormatterMapFloorRemoved)));

            AddAuditAttribute(new CustomAuditAttribute("{EA287F0E-C1A8-4B74-8F40-8B5652894EBC}", 4794, typeof(AuditFormatterMapCopyConfigEntities)));
        }
    }

    /// <summary>
    /// Format floor added to a map.
    /// </summary>
    public class AuditFormatterMapFloorAdded : AuditFormatterEntityOwnership
    {
        /// <inheritdoc />
        protected override string GenerateMessage(string member, string group, System.Globalization.CultureInfo culture)
        {
            // Resource 14428 is used as a composite format string: member fills {0} and group
            // fills {1}, so the resource text decides where each name appears.
            return string.Format(Sentinel.Resources.TLanguage.GetString(14428, culture), member, group);
        }
    }

    /// <summary>
    /// Format checkbox 'Copy configuration entities' is checked when a map is saved
    /// </summary>
    public class AuditFormatterMapCopyConfigEntities : AuditFormatterEntityOwnership
    {
        /// <inheritdoc />
        protected override string GenerateMessage(string member, string group, System.Globalization.CultureInfo culture)
        {
            // Same pattern with resource 18827; string.Format ignores an unused extra argument,
            // but a resource that refers to {2} or higher would make it throw FormatException.
            return string.Format(Sentinel.Resources.TLanguage.GetString(18827, culture), member, group);
        }
    }

    /// <summary>
    /// Format floor removed from a map.
    /// </summary>
    public class AuditFormatterMapFloorRemoved : AuditFormatterEntityOwnership
    {
        /// <inheritdoc />
        protected override string GenerateMessage(string member, string group, System.Globalization.CultureInfo culture)
        {
            // Differs from the floor-added formatter only in using resource 14427.
            return string.Format(Sentinel.Resources.TLanguage.GetString(14427, culture), member, group);
        }
    }
}
