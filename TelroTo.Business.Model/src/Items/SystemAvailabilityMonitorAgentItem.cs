/*
 * Item for the System Availability Monitor Agent; beyond the two base constructors, it supplies
 * only the display-name pattern used by ProductDisplayName.
 */
using System;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class SystemAvailabilityMonitorAgentItem : GpackItem
    {
        public SystemAvailabilityMonitorAgentItem()
        {
        }

        public SystemAvailabilityMonitorAgentItem(int id, Guid productId, GpackItemType type, string name, string gpackPath) : base(id, productId, type, name, gpackPath)
        {
        }

        public override string ProductDisplayNameFormat => "Lantedor System Availability Monitor Agent {0}";
    }
}
