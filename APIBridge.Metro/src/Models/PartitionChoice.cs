/*
 * One partition option: its Guid and name, which defaults to empty.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class PartitionChoice
    {
        public Guid Guid { get; set; }
        public string Name { get; set; } = "";
    }
}
