/*
 * Summarizes one slave for the web layer. It holds the slave's identity and last sync time as
 * strings, its state and products, and its alert count and most severe level. It also holds
 * enrollment and connection information and the slave type. ConnectionState starts as Disconnected
 * until it is set.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.SignalR.Web
{
    public class Slave
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string LastSync { get; set; }
        public GusState State { get; set; }
        public List<LocalProductsAndUpdatesResult> Products { get; set; }
        public int AlertCount { get; set; }
        public AlertLevel MostSevereAlertLevel { get; set; }
        public SlaveEnrollmentState EnrollmentState { get; set; }
        public ConnectionStatus ConnectionStatus { get; set; }
        public ConnectionState ConnectionState { get; set; } = ConnectionState.Disconnected;
        public SlaveType Type { get; set; }
    }
}
