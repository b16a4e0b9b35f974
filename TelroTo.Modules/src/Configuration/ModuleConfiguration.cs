/*
 * Holds the list of modules, initialized to an empty array.
 */
namespace TelroTo.Modules.Configuration
{
    public class ModuleConfiguration
    {
        public Module[] Modules { get; set; } = new Module[0];
    }
}
