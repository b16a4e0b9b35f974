using TelroTo.Business.Model;
using TelroTo.Business.Model.Installation;
using TelroTo.Common;
using System;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a local machine information manager.
    /// </summary>
    public interface ILocalMachineInformationManager
    {
        /// <summary>
        /// Occurs when [local machine information changed].
        /// </summary>
        event EventHandler<LocalMachineInformation> LocalMachineInformationChanged;

        /// <summary>
        /// Loads this instance.
        /// </summary>
        void Load();
    }
}
