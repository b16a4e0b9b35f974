using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Windows.Data.Modules
{
    /// <summary>
    /// Flag a plugin to available only on some machines. Make sure names are in caps.
    /// </summary>
    public class AllowedMachinesAttribute : Attribute
    {
        private readonly IList<string> m_machineNames;

        /// <summary>
        /// Gets value that indicates if the feature is available on the target machine or not.
        /// </summary>
        public virtual bool IsAvailable => m_machineNames.Contains(Environment.MachineName.ToUpper());

        /// <summary>
        /// Constructor, adds fixed machine names
        /// </summary>
        public AllowedMachinesAttribute(params string[] machineNames)
        {
            m_machineNames = machineNames;
        }
    }
}
