/*
 * Mobile server item whose ProductDisplayName follows the Security Center Mobile Server pattern;
 * its constructor sets ItemPath to the gpack path plus id, as the base already does.
 */
using System;
using System.IO;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class MobileItem : GpackItem
    {
        public MobileItem()
        {
        }

        public MobileItem(int id, Guid productId, GpackItemType type, string name, string gpackPath) : base(id, productId, type, name, gpackPath)
        {
            ItemPath = Path.Combine(GpackLocation, id.ToString());
        }

        public override string ProductDisplayNameFormat => "Lantedor Security Center Mobile Server {0}";
    }
}
