/*
 * Alert that also carries a numeric id and a timestamp.
 */
using System;

namespace TelroTo.Business.Model.Alerts
{
    public class DiagnosticAlert : Alert
    {
        public int Id { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
