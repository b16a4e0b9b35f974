/*
 * Patroller item that only supplies its display-name pattern; its constructor repeats the base
 * ItemPath of gpack path plus id.
 */
using System;
using System.IO;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class PatrollerItem : GpackItem
    {
        public PatrollerItem()
        {
        }

        public PatrollerItem(int id, Guid productId, GpackItemType type, string name, string gpackPath) : base(id, productId, type, name, gpackPath)
        {
            ItemPath = Path.Combine(GpackLocation, id.ToString());
        }

        public override string ProductDisplayNameFormat => "Lantedor Patroller {0}";
    }
}
