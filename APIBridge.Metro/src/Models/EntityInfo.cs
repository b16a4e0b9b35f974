/*
 * A generic entity row keyed by Guid: name, description, type as text, online state and free-text
 * Details; strings default to empty.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class EntityInfo
    {
        public string Description { get; set; } = "";
        public string Details { get; set; } = "";
        public string EntityType { get; set; } = "";
        public Guid Guid { get; set; }
        public bool IsOnline { get; set; }
        public string Name { get; set; } = "";
    }
}
