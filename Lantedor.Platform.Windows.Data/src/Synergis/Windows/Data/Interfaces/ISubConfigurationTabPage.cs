using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Forms;
using System;

namespace Lantedor.Synergis.Windows.Data.Interfaces
{
    /// <summary>
    /// Tab page that can also edit a sub-entity of the main entity.
    /// </summary>
    public interface ISubConfigurationTabPage : IConfigurationTabPage
    {
        /// <summary>
        /// The original entity
        /// </summary>
        IBOEntity SubEntity { get; set; }

        /// <summary>
        /// Return true if the entityId is supported by the configuration page
        /// </summary>
        bool IsSubEntitySupported(Guid entityId);

    }
}
