/*
 * Registers three custom audit attributes that tie settings-audit identifiers to formatter types.
 * The first two share both the identifier and the number, so the parsed-settings formatter and the
 * unaudited-properties formatter are registered under the same key.
 */
using Lantedor.Platform.Audit;
using Lantedor.Platform.Audit.Formatters;

namespace Lantedor.UnitAssistant.Interface.Audit
{
    internal class AuditFormatterLoader : AuditFormatterLoaderBase
    {
        public override void AddAuditAttributes()
        {
            AddAuditAttribute(new CustomAuditAttribute("EE4720E5-7FD3-4029-8E69-C984765C8C1B", 7281, typeof(AuditFormatterUnitAssistantSettings)));
            AddAuditAttribute(new CustomAuditAttribute("EE4720E5-7FD3-4029-8E69-C984765C8C1B", 7281, typeof(AuditFormatterUnauditedUnitAssistantSettings)));
            AddAuditAttribute(new CustomAuditAttribute("3A319D50-EFDE-4291-BC2B-9A2DBC2221D8", 7281, typeof(AuditFormatterUnknownUnitAssistantSettings)));
        }
    }
}
