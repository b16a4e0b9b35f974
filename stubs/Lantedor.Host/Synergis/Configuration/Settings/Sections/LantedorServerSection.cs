// Stand-in for the host platform's settings of the local server service (the LantedorServer file). No configuration
// file exists here: the port is the one the callers use when none is configured; a caller may change it.
namespace Lantedor.Synergis.Configuration.Settings.Sections
{
    public class LantedorServerSection
    {
        public int ServerPort { get; set; } = 5500;
    }
}
