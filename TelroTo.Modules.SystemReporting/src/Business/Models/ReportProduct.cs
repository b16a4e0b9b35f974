/*
 * One name and version pair, both strings, as listed in MachineReport.Products.
 */
using System;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class ReportProduct
    {
        public string Name { get; set; }
        public string Version { get; set; }
    }
}
