/*
 * Security Center client item: only the display-name pattern differs from GpackItem, so Version
 * 5.11.0 gives "Lantedor Security Center 5.11".
 */
using System;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class SecurityCenterCuItem : GpackItem
    {
        public SecurityCenterCuItem()
        {
        }

        public SecurityCenterCuItem(int id, Guid productId, GpackItemType type, string name, string gpackPath) : base(id, productId, type, name, gpackPath)
        {

        }

        public override string ProductDisplayNameFormat => "Lantedor Security Center {0}";
    }
}
