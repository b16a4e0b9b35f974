// Stand-in for the host platform's command line option attribute (Lantedor.Windows.Data): names a property's switch.
using System;

namespace Lantedor.Windows.Data.CommandLine
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CommandLineOptionAttribute : Attribute
    {
        public string Name { get; set; }
        public string LongName { get; set; }
        public string Description { get; set; }
        public bool IsHidden { get; set; }
    }
}
