/*
 * A camera row for selection lists: identity, name, model, description, resolution and online
 * state, plus an IsSelected flag held on the row itself.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class CameraInfo
    {
        public string Description { get; set; } = "";
        public Guid Guid { get; set; }
        public bool IsOnline { get; set; }
        public bool IsSelected { get; set; }
        public string Model { get; set; } = "";
        public string Name { get; set; } = "";
        public string Resolution { get; set; } = "";
    }
}
