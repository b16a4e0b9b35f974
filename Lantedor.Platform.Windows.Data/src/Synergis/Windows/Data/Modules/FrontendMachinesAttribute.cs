namespace Lantedor.Synergis.Windows.Data.Modules
{
    /// <summary>
    /// Flag a plugin to be unavailable only on a set of specific machines.
    /// </summary>
    public class FrontendMachinesAttribute : AllowedMachinesAttribute
    {
        /// <summary>
        /// Gets value that indicates if the feature is available or not.
        /// </summary>
        public override bool IsAvailable => !base.IsAvailable;
        /// <summary>
        /// Constructor, adds an AllowedMachine (that will never be access granted).
        /// </summary>
        public FrontendMachinesAttribute() : base("DEVPC01", "DEVPC02", "DEVPC03", "DEVPC042", "DEVPC04", "DEVPC05", "DEVPC06", "DEVPC07", "DEVPC08", "DEVPC092", "FRONTEND", "FRONTEND2", "DEVPC10")
        {
        }
    }
}
