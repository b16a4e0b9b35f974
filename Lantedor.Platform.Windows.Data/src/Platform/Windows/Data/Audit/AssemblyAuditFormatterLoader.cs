/*
 * Registers this assembly's audit attributes with the loader base: each entry is keyed by a GUID
 * string, the two custom entries also pair a resource ID with the formatter type that builds their
 * rows, and one is a drill-down attribute.
 */
using Lantedor.Platform.Audit;
using Lantedor.Platform.Audit.Formatters;
using Lantedor.Platform.Windows.Data.Audit.Formatter;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;

namespace Lantedor.Platform.Windows.Data.Audit
{
    public class AssemblyAuditFormatterLoader : AuditFormatterLoaderBase
    {
        public override void AddAuditAttributes()
        {
            AddAuditAttributes(new IAuditAttribute[]
            {
                new CustomAuditAttribute("8edb1258-b036-4031-be9a-c1022b430931",
                    10533,
                    typeof(FeatureAvailabilityAuditFormatter)),
                new DrillDownAuditAttribute("5331b2b5-8845-4548-a871-e6b9e73b78f7"),
                new CustomAuditAttribute("7a1ef32e-ffe7-483e-b129-2cd3ab9e981d", 8208, typeof(ColorAuditFormatter))
            } );
        }
    }
}
