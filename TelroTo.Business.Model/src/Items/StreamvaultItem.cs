/*
 * Intermediate base with protected constructors, so it exists only through subclasses such as
 * StreamvaultControlPanelItem; it adds nothing else to GpackItem.
 */
using System;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class StreamvaultItem : GpackItem
    {
        protected StreamvaultItem()
        {
        }

        protected StreamvaultItem(
            int id,
            Guid productId,
            GpackItemType type,
            string name,
            string gpackPath)
            : base(id, productId, type, name, gpackPath)
        {
        }
    }
}
