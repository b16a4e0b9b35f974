/*
 * Upgrades persisted V1 settings and log records into the module's current settings models, as an
 * AutoMapper profile. The V1 report settings hold nullable values. Each converter starts from a
 * freshly constructed current object and overwrites only the values present in the source, so
 * absent values keep the defaults set by the current model. Data-collection settings and log
 * entries are rebuilt through their constructors. A core Product maps by convention to the
 * module's Product. The Version/string conversions match those in the proxy profile.
 */
#region Using directives
using System;
using System.Collections.Generic;
using AutoMapper;
using AutoMapper.Configuration;
using TelroTo.Modules.Core.Models;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Models;
using ArchiverStatsReportSettingsV1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.ArchiverStatsReportSettings;
using DataCollectionSettingsV1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.DataCollectionSettings;
using DataCollectionLogEntryV1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.DataCollectionLogEntry;
using DiagnosticReportSettingsV1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.DiagnosticReportSettings;
using DataCollectionSettings = TelroTo.Modules.SystemReporting.Models.DataCollectionSettings;
using DataCollectionLogEntry = TelroTo.Modules.SystemReporting.Models.DataCollectionLogEntry;
using Product = TelroTo.Modules.Core.Models.Product;
using MachineReportSettingsV1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.MachineReportSettings;
using InventoryReportSettingsV1 = TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization.V1.InventoryReportSettings;
using ProductV1 = TelroTo.Modules.SystemReporting.Models.Product;
#endregion Using directives

namespace TelroTo.Modules.SystemReporting.AutoMapper
{
    public class SerializationAutoMapperProfile : Profile
    {
        public SerializationAutoMapperProfile()
        {
            // Null Version gives a null string; "1.0" parses to Version 1.0, and an unparseable
            // string gives null.
            CreateMap<Version, String>().ConstructUsing(version => version == null ? null : version.ToString());
            CreateMap<String, Version>().ConstructUsing((s, context) => Version.TryParse(s, out Version v) ? v : null);

            ConfigureSystemReportingSettingsV1();
            // Copies members with matching names from the core Product to the module's Product.
            CreateMap<Product, ProductV1>();
        }

        /// <summary>
        /// Each ConvertUsing below ignores the destination argument and always returns a new
        /// object, so mapping onto an existing instance does not change that instance.
        /// </summary>
        private void ConfigureSystemReportingSettingsV1()
        {
            // Machine settings carry only the min/max schedule timeouts. For example, a source
            // with only MaxScheduleSendReportTimeout set keeps the constructor's default minimum.
            CreateMap<MachineReportSettingsV1, MachineReportSettings>().ConvertUsing((src, dest) =>
            {
                var ret = new MachineReportSettings();

                if (src.MinScheduleSendReportTimeout.HasValue)
                {
                    ret.MinScheduleSendReportTimeout = src.MinScheduleSendReportTimeout.Value;
                }

                if (src.MaxScheduleSendReportTimeout.HasValue)
                {
                    ret.MaxScheduleSendReportTimeout = src.MaxScheduleSendReportTimeout.Value;
                }

                return ret;
            });

            // Inventory settings add the two throttler values, which are copied under the same
            // null-means-keep-default rule.
            CreateMap<InventoryReportSettingsV1, InventoryReportSettings>().ConvertUsing((src, dest) =>
            {
                var ret = new InventoryReportSettings();

                if (src.MinScheduleSendReportTimeout.HasValue)
                {
                    ret.MinScheduleSendReportTimeout = src.MinScheduleSendReportTimeout.Value;
                }

                if (src.MaxScheduleSendReportTimeout.HasValue)
                {
                    ret.MaxScheduleSendReportTimeout = src.MaxScheduleSendReportTimeout.Value;
                }

                if (src.SendReportThrottlerTimeBeforeAction.HasValue)
                {
                    ret.SendReportThrottlerTimeBeforeAction = src.SendReportThrottlerTimeBeforeAction.Value;
                }

                if (src.SendReportThrottlerTimeout.HasValue)
                {
                    ret.SendReportThrottlerTimeout = src.SendReportThrottlerTimeout.Value;
                }

                return ret;
            });

            // Same four optional values as inventory settings, with the same rule applied to each.
            CreateMap<ArchiverStatsReportSettingsV1, ArchiverStatsReportSettings>().ConvertUsing((src, dest) =>
            {
                var ret = new ArchiverStatsReportSettings();

                if (src.MinScheduleSendReportTimeout.HasValue)
                {
                    ret.MinScheduleSendReportTimeout = src.MinScheduleSendReportTimeout.Value;
                }

                if (src.MaxScheduleSendReportTimeout.HasValue)
                {
                    ret.MaxScheduleSendReportTimeout = src.MaxScheduleSendReportTimeout.Value;
                }

                if (src.SendReportThrottlerTimeBeforeAction.HasValue)
                {
                    ret.SendReportThrottlerTimeBeforeAction = src.SendReportThrottlerTimeBeforeAction.Value;
                }

                if (src.SendReportThrottlerTimeout.HasValue)
                {
                    ret.SendReportThrottlerTimeout = src.SendReportThrottlerTimeout.Value;
                }

                return ret;
            });
            // Diagnostic settings, like machine settings, carry only the min/max schedule
            // timeouts.
            CreateMap<DiagnosticReportSettingsV1, DiagnosticReportSettings>().ConvertUsing((src, dest) =>
            {
                var ret = new DiagnosticReportSettings();

                if (src.MinScheduleSendReportTimeout.HasValue)
                {
                    ret.MinScheduleSendReportTimeout = src.MinScheduleSendReportTimeout.Value;
                }

                if (src.MaxScheduleSendReportTimeout.HasValue)
                {
                    ret.MaxScheduleSendReportTimeout = src.MaxScheduleSendReportTimeout.Value;
                }

                return ret;
            });

            // Missing values collapse to their type defaults: a null EnableDataCollection becomes
            // false and a null interval becomes TimeSpan.Zero. For example, 15 becomes a 15-minute
            // TimeSpan.
            CreateMap<DataCollectionSettingsV1, DataCollectionSettings>().ConvertUsing(src => new DataCollectionSettings(src.EnableDataCollection.GetValueOrDefault(), TimeSpan.FromMinutes(src.DataCollectionIntervalInMinutes.GetValueOrDefault())));
            // Log entries are rebuilt field by field through the constructor, so nothing is
            // matched by name.
            CreateMap<DataCollectionLogEntryV1, DataCollectionLogEntry>().ConvertUsing(src => new DataCollectionLogEntry(src.SourceFilePath, src.OperationResult, src.HashValue, src.TimeStamp));
        }
    }
}
