using System;
using System.Collections.Generic;

using TelroTo.Common.Diagnostics;

namespace TelroTo.Modules
{
    /// <summary>
    /// Interface for all update service modules.
    /// </summary>
    public interface IModule : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets the name of the service module.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the state of the service module.
        /// </summary>
        ModuleState State { get; }

        /// <summary>
        /// Gets a value indicating if the service is disposed.
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// The diagnostic entries.
        /// </summary>
        IEnumerable<DiagnosticEntry> DiagnosticEntries { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initialize the service module.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Load the service module.
        /// </summary>
        void Load();


        /// <summary>
        /// Unload the service module.
        /// </summary>
        void Unload();

        #endregion Methods
    }
}
