/*
 * Registers AutoMapper type maps between the SystemReporting business models, the proxy models
 * under the Core proxies namespace and a few Common types. The constructor first adds two
 * Version/string conversions. It then calls four helpers, each adding one direction of maps:
 * business to proxy (reports, units, roles, hardware, logs, upload requests), Common diagnostics
 * to business, business to Common diagnostics, and proxy upload replies back to business. The
 * profile keeps no state and only declares maps for a mapper configuration to compile.
 */
using System;
using AutoMapper;
using P = TelroTo.Modules.Core.Proxies;
using C = TelroTo.Common;
using B = TelroTo.Modules.SystemReporting.Business;

namespace TelroTo.Modules.SystemReporting.AutoMapper
{
    public class SystemReportProxyAutoMapperProfile : Profile
    {
        public SystemReportProxyAutoMapperProfile()
        {
            // A null Version gives a null string. Otherwise Version.ToString gives the dotted
            // form, e.g. new Version(5, 10, 2) yields "5.10.2".
            CreateMap<Version, string>().ConstructUsing(
                (Version version, ResolutionContext context) =>
                {
                    if (version == null)
                    {
                        return null;
                    }

                    return version.ToString();
                }
            );

            CreateMap<string, Version>().ConstructUsing(
                (string s, ResolutionContext context) =>
                {
                    // Version.TryParse returns false for null, empty or malformed text, so these
                    // give a null Version instead of throwing. For example, "5.10" parses to major
                    // 5, minor 10, while "abc" yields null.
                    if (!Version.TryParse(s, out Version version))
                    {
                        return null;
                    }

                    return version;
                }
            );

            MapBusinessToProxy();
            MapCoreToBusiness();
            MapBusinessToCore();
            MapProxyToBusiness();
        }

        private void MapBusinessToProxy()
        {
            CreateMap<B.Models.VideoUnit, P.SystemReportProxy.Models.VideoUnit>();
            CreateMap<B.Models.LPRUnit, P.SystemReportProxy.Models.LPRUnit>();
            CreateMap<B.Models.PatrollerUnit, P.SystemReportProxy.Models.PatrollerUnit>();
            CreateMap<B.Models.AccessControlUnit, P.SystemReportProxy.Models.AccessControlUnit>();
            CreateMap<B.Models.InterfaceModule, P.SystemReportProxy.Models.InterfaceModule>();
            CreateMap<B.Models.Camera, P.SystemReportProxy.Models.Camera>();
            // DoNotValidate stops configuration validation from reporting the source Type member
            // as unmapped.
            CreateMap<B.Models.Role, P.SystemReportProxy.Models.Role>().ForSourceMember(x => x.Type, opt => opt.DoNotValidate());
            // IncludeBase reuses the Role map's member configuration, including the Type
            // exclusion, for the members Archiver shares with Role.
            CreateMap<B.Models.Archiver, P.SystemReportProxy.Models.Archiver>().IncludeBase<B.Models.Role, P.SystemReportProxy.Models.Role>();
            CreateMap<B.Models.RoleType, P.SystemReportProxy.Models.RoleType>();
            CreateMap<B.Models.DatabaseDetails, P.SystemReportProxy.Models.DatabaseDetails>();
            CreateMap<B.Models.InventoryReport, P.SystemReportProxy.Models.InventoryReport>()
                .ForMember(dst => dst.SystemInfo, opt => opt.MapFrom(
                    (B.Models.InventoryReport src, P.SystemReportProxy.Models.InventoryReport dst) =>
                    {
                        // SystemInfo is built by hand as a new proxy object that carries only the
                        // report's top-level SecurityCenterVersion. That value is assigned
                        // directly, not through a type map, and the other SystemInfo members keep
                        // their defaults.
                        return new P.SystemReportProxy.Models.SystemInfo()
                        {
                            SecurityCenterVersion = src.SecurityCenterVersion,
                        };
                    }
                ));

            // Core here resolves to the TelroTo.Modules.Core namespace. Each hardware map names
            // the member it reads explicitly with MapFrom.
            CreateMap<Core.Models.Hardware.DiskDrive, P.SystemReportProxy.Models.Hardware.DiskDrive>()
                .ForMember(dst => dst.Size, opt => opt.MapFrom(src => src.Size));
            CreateMap<Core.Models.Hardware.Processor, P.SystemReportProxy.Models.Hardware.Processor>()
                .ForMember(dst => dst.Speed, opt => opt.MapFrom(src => src.Speed))
                .ForMember(dst => dst.NumberOfCores, opt => opt.MapFrom(src => src.NumberOfCores));
            CreateMap<Core.Models.Hardware.PhysicalMemory, P.SystemReportProxy.Models.Hardware.PhysicalMemory>()
                .ForMember(dst => dst.Size, opt => opt.MapFrom(src => src.Size));
            // The source Id and IsPhysicalAdapter members are left out of source-member
            // validation.
            CreateMap<Core.Models.Hardware.NetworkAdapter, P.SystemReportProxy.Models.Hardware.NetworkAdapter>()
                .ForMember(dst => dst.CurrentSpeed, opt => opt.MapFrom(src => src.CurrentSpeed))
                .ForSourceMember(src => src.IsPhysicalAdapter, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.Id, opt => opt.DoNotValidate());
            CreateMap<Core.Models.Hardware.VideoController, P.SystemReportProxy.Models.Hardware.VideoController>()
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => src.Name));

            CreateMap<B.Models.MachineReport, P.SystemReportProxy.Models.MachineReport>();
            CreateMap<B.Models.ReportProduct, P.SystemReportProxy.Models.ReportProduct>();
            CreateMap<C.Logging.OnlineLogEntry, P.SystemReportProxy.Models.GusLog>();
            CreateMap<B.Models.DiagnosticReport, P.SystemReportProxy.Models.DiagnosticReport>();
            CreateMap<B.Models.DiagnosticEntry, P.SystemReportProxy.Models.DiagnosticEntry>();
            CreateMap<B.Models.ArchiverStatsReport, P.SystemReportProxy.Models.ArchiverStatsReport>();
            CreateMap<B.Models.ArchiverStat, P.SystemReportProxy.Models.ArchiverStat>();
            CreateMap<B.Models.Agent, P.SystemReportProxy.Models.Agent>();
            CreateMap<B.Models.DiskGroup, P.SystemReportProxy.Models.DiskGroup>();
            CreateMap<B.Models.EncoderStats, P.SystemReportProxy.Models.EncoderStats>();
            CreateMap<B.Models.ArchiverDiskStats, P.SystemReportProxy.Models.ArchiverDiskStats>();
            // Upload requests target the GusWebServiceProxy models, while every other map in this
            // method targets SystemReportProxy.
            CreateMap<B.Models.FileUploadRequest, P.GusWebServiceProxy.Models.FileUploadRequest>();
        }

        private void MapCoreToBusiness()
        {
            // Together with MapBusinessToCore, this gives a two-way DiagnosticEntry conversion
            // between Common diagnostics and the business model.
            CreateMap<C.Diagnostics.DiagnosticEntry, B.Models.DiagnosticEntry>();
        }

        private void MapBusinessToCore()
        {
            CreateMap<B.Models.DiagnosticEntry, C.Diagnostics.DiagnosticEntry>();
        }

        private void MapProxyToBusiness()
        {
            // In this profile, only the upload reply types map from proxy back to business.
            CreateMap<P.GusWebServiceProxy.Models.FileUpload, B.Models.FileUpload>();
            CreateMap<P.GusWebServiceProxy.Models.UploadResult, B.Models.UploadResult>();
        }
    }
}
