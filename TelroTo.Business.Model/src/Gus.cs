using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// An update service known to this one: its identity, what it has installed, the updates it
    /// can take and its alerts. The kinds (for example <see cref="Slave"/>) derive from it.
    /// </summary>
    public abstract class Gus
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public DateTime LastSync { get; set; }

        public GusType Type { get; set; }

        public string ThumbprintSha256 { get; set; }

        /// <summary>
        /// The service's state as last reported; it is not stored with the list.
        /// </summary>
        public SignalR.GusState State { get; set; }

        public List<Product> Products { get; set; } = new List<Product>();

        public List<Update> Updates { get; set; } = new List<Update>();

        public List<Alert> Alerts { get; set; } = new List<Alert>();
    }
}
