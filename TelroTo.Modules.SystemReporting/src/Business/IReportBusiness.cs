/*
 * Declares the report workflow for inventory, machine, diagnostic and archiver stats reports. For
 * each report there is an Is...Needed check, a Get...Report builder and a Submit...Report call
 * that returns a bool. Two version lookups, directory validation and an endpoint diagnostic
 * refresh complete the contract.
 */
using System;
using AutoMapper;
using TelroTo.Common;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Caching;
using TelroTo.Modules.Core.Extensions;
using TelroTo.Modules.Core.Models;
using TelroTo.Modules.Core.Proxies.GusWebServiceProxy;
using TelroTo.Modules.Core.Proxies.GusWebServiceProxy.Models;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Managers;
using TelroTo.Modules.SystemReporting.Repositories;

namespace TelroTo.Modules.SystemReporting.Business
{
    public interface IReportBusiness
    {
        Version GetInstalledSecurityCenterVersion();

        Version GetDirectorySecurityCenterVersion();

        /// <summary>
        /// Only the inventory and archiver stats checks take a systemId; the machine and diagnostic
        /// checks take no argument.
        /// </summary>
        bool IsInventoryReportNeeded(string systemId);

        bool IsMachineReportNeeded();

        bool IsDiagnosticReportNeeded();

        bool IsArchiverStatsReportNeeded(string systemId);

        InventoryReport GetInventoryReport();

        MachineReport GetMachineReport();

        DiagnosticReport GetDiagnosticReport();

        ArchiverStatsReport GetArchiverStatsReport();

        bool SubmitInventoryReport(InventoryReport inventoryReport);

        bool SubmitMachineReport(MachineReport inventoryReport);

        bool SubmitDiagnosticReport(DiagnosticReport diagnosticReport);

        bool SubmitArchiverStatsReport(ArchiverStatsReport archiverStatsReport);

        void PerformDirectoryValidation();

        void RefreshSystemReportEndpointDiagnostic();
    }
}
