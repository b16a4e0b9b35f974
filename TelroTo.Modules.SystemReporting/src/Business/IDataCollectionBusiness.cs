/*
 * Declares one submit operation that takes no arguments and returns nothing. An implementation
 * must therefore draw what it sends from its own dependencies, and can report an outcome only
 * through side effects or exceptions.
 */
using System.Timers;
using AutoMapper;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Proxies.DownloadCenterProxy;
using TelroTo.Modules.Core.Proxies.SystemReportProxy;
using TelroTo.Modules.Core.Proxies.SystemReportProxy.Models;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Managers;
using TelroTo.Modules.SystemReporting.Models;
using TelroTo.Modules.SystemReporting.Repositories;
using Models = TelroTo.Modules.SystemReporting.Models;

namespace TelroTo.Modules.SystemReporting.Business
{
    /// <summary>
    /// Entry point for sending collected data; callers see no result from Submit.
    /// </summary>
    public interface IDataCollectionBusiness
    {
        void Submit();
    }
}
