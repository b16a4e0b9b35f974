/*
 * Loads a data collection manifest from an install location given as a Uri. It also returns, as a
 * Uri, the copied path of a product's data collection file after parsing.
 */
using System;
using System.Xml.Serialization;
using AutoMapper;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Extensions;
using TelroTo.Modules.Core.PackageInstaller;
using TelroTo.Modules.SystemReporting.Managers;
using TelroTo.Modules.SystemReporting.Models;

namespace TelroTo.Modules.SystemReporting.Repositories
{
    public interface IDataCollectionRepository
    {
        DataCollectionManifest LoadManifest(Uri installLocation);
        Uri GetCopiedFilePathAfterParsing(Guid productId, DataCollectionFileInformation file);
    }
}
