/*
 * Checks that ModuleAutoMapperProfile alone lets a mapper turn the serialized module configuration
 * into the runtime one, keeping each module's assembly name. It also checks that a version string
 * maps to a Version, and that text which does not parse maps to null instead of throwing.
 */
using System;
using AutoMapper;
using TelroTo.Modules.AutoMapper;
using Xunit;

namespace TelroTo.Modules.Tests
{
    public class ModuleAutoMapperProfileTests
    {
        [Fact]
        public void Module_configuration_and_versions_map_both_ways()
        {
            var mapper = new MapperConfiguration(cfg => cfg.AddProfile<ModuleAutoMapperProfile>()).CreateMapper();

            var configuration = mapper.Map<Configuration.ModuleConfiguration>(new Configuration.Serialization.ModuleConfiguration
            {
                Modules = new[] { new Configuration.Serialization.Module { Assembly = "TelroTo.Modules.Download.dll", IsEnabled = true } }
            });

            Assert.Equal("TelroTo.Modules.Download.dll", Assert.Single(configuration.Modules).Assembly);
            Assert.Equal(new Version(5, 11, 2), mapper.Map<Version>("5.11.2"));
            Assert.Null(mapper.Map<Version>("not a version"));
        }
    }
}
