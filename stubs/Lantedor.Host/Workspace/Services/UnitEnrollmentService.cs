// Stand-in for the host workspace's UnitEnrollmentService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Services.UnitEnrollment;

namespace Lantedor.Workspace.Services
{
    public class UnitEnrollmentService : Lantedor.Platform.Interfaces.Services.IUnitEnrollmentService
    {
        private readonly List<IUnitEnroller> m_enrollers = new List<IUnitEnroller>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IUnitEnroller> Enrollers => m_enrollers.AsReadOnly();

        public void RegisterUnitEnroller(IUnitEnroller item)
        {
            if (!m_enrollers.Contains(item))
            {
                m_enrollers.Add(item);
            }
        }

        public void UnregisterUnitEnroller(IUnitEnroller item)
        {
            m_enrollers.Remove(item);
        }
    }
}
