/*
 * Server item that shares the Security Center display-name pattern with the client item and
 * carries a required .NET version number.
 */
using System;
using TelroTo.Common;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Model.Items
{
    public class SecurityCenterSrItem : GpackItem
    {
        public int RequiredDotNetVersion { get; set; }

        public SecurityCenterSrItem()
        {
        }

        public SecurityCenterSrItem(int id, Guid productId, GpackItemType type, string name, string gpackPath) : base(id, productId, type, name, gpackPath)
        {
            // Only the full constructor adds this possible-reboot warning; the parameterless one
            // leaves Warnings empty.
            Warnings.Add(CommonResources.STE_WARNING_COMPUTER_MIGHT_REBOOT);
        }

        public override string ProductDisplayNameFormat => "Lantedor Security Center {0}";
    }
}
