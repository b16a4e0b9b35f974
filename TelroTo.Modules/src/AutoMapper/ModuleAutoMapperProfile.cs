/*
 * Declares AutoMapper conversions between the module configuration business classes and their XML
 * serialization counterparts in both directions, plus conversions between Version and string.
 */
using System;

using AutoMapper;

namespace TelroTo.Modules.AutoMapper
{
    /// <summary>
    /// Setup the auto mappers for the module configuration classes.
    /// </summary>
    public class ModuleAutoMapperProfile : Profile
    {
        public ModuleAutoMapperProfile()
        {
            // A null Version becomes a null string rather than throwing.
            CreateMap<Version, string>().ConstructUsing(version => (version != null) ? version.ToString() : null);
            CreateMap<string, Version>().ConstructUsing((s, context) =>
                                                        {
                                                            Version v;
                                                            // Text that Version.TryParse rejects, such as "1" or
                                                            // null, becomes null instead of an error; "1.2.3"
                                                            // yields Version 1.2.3.
                                                            return (Version.TryParse(s, out v)) ? v : null;
                                                        });

            // Module.
            CreateMap<Configuration.Serialization.ModuleConfiguration, Configuration.ModuleConfiguration>();

            CreateMap<Configuration.ModuleConfiguration, Configuration.Serialization.ModuleConfiguration>();
            CreateMap<Configuration.Serialization.Module, Configuration.Module>();
            CreateMap<Configuration.Module, Configuration.Serialization.Module>();
        }
    }
}
