using System;
using System.Collections.Generic;

using TelroTo.Common.Diagnostics;
using TelroTo.Modules.EventHandlers;

namespace TelroTo.Modules
{
    /// <summary>
    /// Message subscriber.
    /// </summary>
    public interface IService : IDisposable
    {
        #region Methods.

        /// <summary>
        /// Whenever a message is received.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The message event args.</param>
        void OnMessageReceived(object sender, MessageEventArgs args);

        #endregion Methods.

        #region Properties

        /// <summary>
        /// Gets the name of the service module.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the state of the service module.
        /// </summary>
        ServiceState State { get; }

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
