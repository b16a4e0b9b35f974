/*
 * Registers unit enrollers with the unit enrollment service. Unlike the other loaders here, it
 * looks the service up from the workspace on every call rather than caching it. Each enroller is
 * initialized with the workspace before registration, and unloading unregisters it when the
 * service can be found.
 */
using Lantedor.Platform.Interfaces.Services.UnitEnrollment;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load unit enrollers.
    /// </summary>
    public sealed class UnitEnrollersLoader : InstanceLoader<IUnitEnroller>
    {
        /// <inheritdoc />
        public override int Priority
        {
            // Constant priority reported to the loading infrastructure.
            get { return 2300; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public UnitEnrollersLoader(IWorkspace workspace)
            : base(workspace)
        {

        }

        /// <inheritdoc />
        protected override bool Load(IUnitEnroller instance)
        {
            bool result = false;

            // A null enroller or missing workspace returns false before any service lookup.
            if (instance != null && Workspace != null)
            {
                // Looked up anew on each call, so a service that appears after construction is
                // found.
                var unitEnrollmentService = Workspace.Services.Get<IUnitEnrollmentService>();
                if (unitEnrollmentService != null)
                {
                    // The enroller receives the workspace before the service registers it.
                    instance.Initialize(Workspace);
                    unitEnrollmentService.RegisterUnitEnroller(instance);
                    result = true;
                }
            }
            return result;
        }

        /// <inheritdoc />
        protected override bool Unload(IUnitEnroller instance)
        {
            bool result = false;

            if (instance != null && Workspace != null)
            {
                // Unload also fetches the service fresh, independently of the lookup made in Load.
                var unitEnrollmentService = Workspace.Services.Get<IUnitEnrollmentService>();
                if (unitEnrollmentService != null)
                {
                    unitEnrollmentService.UnregisterUnitEnroller(instance);
                }
                result = true;
            }
            return result;
        }
    }
}
