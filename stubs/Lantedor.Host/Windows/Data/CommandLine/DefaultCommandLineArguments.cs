// Stand-in for the host platform's base command line arguments of a workspace application (Lantedor.Windows.Data).
namespace Lantedor.Windows.Data.CommandLine
{
    public class DefaultCommandLineArguments
    {
        [CommandLineOption(Name = "lang", LongName = "Language", Description = "Language")]
        public string Language { get; set; }

        [CommandLineOption(Name = "fs", LongName = "Fullscreen", Description = "Fullscreen")]
        public bool? Fullscreen { get; set; }

        [CommandLineOption(Name = "ffs", LongName = "ForceFullscreen", Description = "Force fullscreen")]
        public bool? ForceFullscreen { get; set; }
    }
}
