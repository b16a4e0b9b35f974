/*
 * Adds only the SDK display-name pattern, so Version 5.12.1 yields "Lantedor Security Center 5.12
 * SDK".
 */
using System;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class SecurityCenterSdkItem : GpackItem
    {
        public SecurityCenterSdkItem() { }

        public SecurityCenterSdkItem(int id, Guid productId, GpackItemType type, string name, string gpackPath) : base(id, productId, type, name, gpackPath) { }

        public override string ProductDisplayNameFormat => "Lantedor Security Center {0} SDK";
    }
}
