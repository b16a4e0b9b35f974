/*
 * Parses command lines into typed argument classes with ArgumentsParser and rebuilds them with
 * CreateArguments. InstallArguments declares a default list option for free values, a boolean flag
 * and an option that needs a value, each under a short and a long name. The tests cover both
 * prefixes, both name forms, where free values are taken, and how values are quoted and escaped
 * when written back.
 */
using System.Collections.Generic;
using TelroTo.Common.Attributes;
using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Common.Tests
{
    public class InstallArguments : Arguments
    {
        /// <summary>
        /// IsDefault makes this list receive the values that appear before any option.
        /// </summary>
        [Arguments(Names = new[] { "f", "file" }, IsDefault = true)]
        public List<string> Files { get; set; } = new List<string>();

        [Arguments(Names = new[] { "q", "quiet" })]
        public bool Quiet { get; set; }

        [Arguments(Names = new[] { "n", "name" }, RequiredValue = true)]
        public string Name { get; set; }
    }

    public class ArgumentsTests
    {
        [Fact]
        public void Self_updater_arguments_parse_by_short_and_long_names()
        {
            // Options use both the - and / prefixes and both name lengths; -service and /arguments
            // are long names.
            var arguments = new ArgumentsParser<SelfUpdaterArguments>().Parse(new[]
            {
                "-l", @"C:\ProgramData\Lantedor Update Service\LorleTroSetup_5.exe",
                "/arguments", "/s /v/qn",
                "-x", @"C:\Program Files (x86)\Lantedor Update Service\LorleTro.exe",
                "-service", "LorleTro",
                "-n", "Lantedor Update Service"
            });

            Assert.Equal(@"C:\ProgramData\Lantedor Update Service\LorleTroSetup_5.exe", arguments.InstallerLocation);
            Assert.Equal("/s /v/qn", arguments.InstallerArguments);
            Assert.Equal("LorleTro", arguments.ServiceName);
            Assert.Equal("Lantedor Update Service", arguments.ApplicationName);
            // The output uses short names only, quotes each value, and ends each option with a
            // space.
            Assert.Equal(
                @"-l ""C:\ProgramData\Lantedor Update Service\LorleTroSetup_5.exe"" -a ""/s /v/qn"" -x ""C:\Program Files (x86)\Lantedor Update Service\LorleTro.exe"" -s ""LorleTro"" -n ""Lantedor Update Service"" ",
                arguments.CreateArguments());
        }

        [Fact]
        public void Free_values_go_to_the_default_option_only_before_the_first_option()
        {
            // c.msi follows the flag -q, so it is not added to Files.
            var arguments = new ArgumentsParser<InstallArguments>().Parse(new[] { "a.msi", "b.msi", "-q", "c.msi", "-name", "x\"y\\" });

            Assert.Equal(new[] { "a.msi", "b.msi" }, arguments.Files);
            Assert.True(arguments.Quiet);
            Assert.Equal("x\"y\\", arguments.Name);
            // A list writes one -f followed by each quoted value, and a flag writes no value. A
            // quote or a backslash inside a value is escaped with a backslash.
            Assert.Equal("-f \"a.msi\" \"b.msi\" -q -n \"x\\\"y\\\\\" ", arguments.CreateArguments());
        }

        [Fact]
        public void A_free_value_after_an_option_s_value_leaves_that_value()
        {
            // extra follows the value of -service; it neither replaces that value nor breaks the
            // parsing of -n.
            var arguments = new ArgumentsParser<SelfUpdaterArguments>().Parse(new[] { "-service", "LorleTro", "extra", "-n", "Lantedor Update Service" });

            Assert.Equal("LorleTro", arguments.ServiceName);
            Assert.Equal("Lantedor Update Service", arguments.ApplicationName);
        }
    }
}
