/*
 * Registers the intrusion-detection audit attributes with the shared formatter loader. A static
 * list pairs GUID strings with resource numbers and a value kind (custom, Boolean, string or time
 * span). Custom entries name the formatter type to use, such as the custom-icon formatter.
 */
namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection.Auditing.Formatters
{
    using Lantedor.Platform.Audit;
    using Lantedor.Platform.Audit.Formatters;
    using Lantedor.Sentinel.Resources;
    using System.Collections.Generic;

    public class AuditFormatterLoader : AuditFormatterLoaderBase
    {
        /// <summary>
        /// The list is static and read-only, so all loader instances share its seven entries.
        /// </summary>
        private static readonly IEnumerable<AuditAttribute> s_intrusionAuditAttributes = new List<AuditAttribute>
        {
            new CustomAuditAttribute("6435BC1D-F6BB-44D4-9AEE-DA0B9197B853", 0x3ad5, typeof(AuditFormatterIntrusionInputTypeDefinitionConfiguration)),
            new BooleanAuditAttribute("17E6EFBF-C993-4C17-817C-B6F9531083C8", 0x1a96, 0x9a8, 0x9a9),
            new StringAuditAttribute("8B718D56-B3FF-42F5-9653-70CA4A1E3265", 0x14ce, new int[] { 0x307 }),
            new TimeSpanAuditAttribute("6EC4DC41-8707-4AB7-94DE-39B81905CD8E", 0x2b9c),
            new CustomAuditAttribute("516AB230-F73D-46BB-8617-E54D8D46F79E", 0x905, typeof(AuditFormatterIntrusionInputTypeDefinitionCustomIcon)),
            new StringAuditAttribute("37C5B9D7-BF46-4C9B-AD32-C1039CAD8462", 0x9f),
            new CustomAuditAttribute("28B2E21A-4F78-41D6-B10D-048FBDD5F0E0", 0x3ad4, typeof(AuditFormatterIntrusionInputType))
        };

        public override void AddAuditAttributes()
        {
            // The work is handed to the base overload with the list, so adding a property here
            // means adding one list entry.
            base.AddAuditAttributes(s_intrusionAuditAttributes);
        }
    }
}
