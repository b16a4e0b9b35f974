/*
 * One module: its assembly file name and enabled flag; ToString shows the name.
 */
namespace TelroTo.Modules.Configuration
{
    public class Module
    {
        public string Assembly { get; set; }
        public bool IsEnabled { get; set; }

        public override string ToString()
        {
            return Assembly;
        }
    }
}
