using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.AccessControl.Common.Extensions;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Sentinel.DeviceExtension
{
    /// <summary>
    /// Base class for user interface creation that will be presented to 
    /// the Access System design panel.
    /// </summary>
    public class TUnitConfigUI : ContentControl, IDisposable
    {
        #region Types

        /// <summary>
        /// Event arguments class to pass in the firmware upgrade event.
        /// </summary>
        public class FirmwareUpgradeInfoEventArgs : EventArgs
        {
            readonly uint m_nFileDialogFilter;

            /// <summary>
            /// Gets the file dialog filter.
            /// </summary>
            /// <value>The file dialog filter.</value>
            public uint FileDialogFilter => m_nFileDialogFilter;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="sFilter">The s filter.</param>
            public FirmwareUpgradeInfoEventArgs(uint sFilter)
            {
                m_nFileDialogFilter = sFilter;
            }
        }
        #endregion

        #region Instance Fields

        /// <summary>
        ///     Logger.
        /// </summary>
        protected readonly ILogger m_logger;

        // Reference to gateway to get back unit information.
        protected IDatastoreProxy m_oProxy;

        // proxy unit entity.
        protected IBOAccessControlUnit m_oProxyUnit;

        #endregion

        #region Events
        /// <summary>
        ///     Occurs when [changed].
        /// </summary>
        public event VoidDelegate Changed;

        /// <summary>
        ///     Occurs when [prepare unload].
        /// </summary>
        public event PrepareUnloadEventHandler PrepareUnload;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        protected TUnitConfigUI()
        {
            // One logger per panel instance; it is released only through Dispose(true).
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization; passes
        /// false so managed members are left alone.
        /// </summary>
        ~TUnitConfigUI()
        {
            Dispose(false);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Default set of unit fields the panel declares as monitored; derived panels may override
        /// it.
        /// </summary>
        public virtual ValidFlags MonitoredValidFlags => ValidFlags.Name | ValidFlags.IpAddress | ValidFlags.FullContact | ValidFlags.SerialNumber;

        public virtual ImageSource Image =>
            ImageProvider.GetImageSource(Images.SmallImage);

        /// <summary>
        /// Caption used when a derived panel does not override it.
        /// </summary>
        public virtual string Text => "?";

        public IDatastoreProxy Proxy
        {
            get => m_oProxy;
            set => m_oProxy = value;
        }

        public virtual bool RequiresReset => false;

        /// <summary>
        /// Base defaults are an empty category, extension type 0 and Privilege.None.
        /// </summary>
        public virtual Guid ControlCategory => Guid.Empty;

        public virtual byte ExtensionType => 0;

        public virtual Privilege Privilege => Privilege.None;

        public virtual bool DontSendInvalidateOnQuery => false;

        /// <summary>
        /// Stays empty until SetEntity receives a non-null unit, and returns to empty if SetEntity
        /// is later given null.
        /// </summary>
        public Guid UnitGuid => m_oProxyUnit == null ? Guid.Empty : m_oProxyUnit.EntityGuid;

        /// <summary>
        ///     Gets or sets a value indicating whether this instance has configuration changed.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has configuration changed; otherwise, <c>false</c>.
        /// </value>
        public bool HasConfigurationChanged { get; set; }
        #endregion

        #region Methods

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The logger is a managed member, so it is released only on an explicit Dispose, never
            // from the finalizer.
            if (disposing)
            {
                m_logger.SafeDispose();
            }
        }

        /// <summary>
        ///     Sets the entity.
        ///     Caller has to start data retrieval.
        /// </summary>
        /// <param name="oProxyUnit">The proxy unit.</param>
        public virtual void SetEntity(IBOAccessControlUnit oProxyUnit)
        {
            // Stored before the null check, so passing null clears the current unit and skips the
            // device query.
            m_oProxyUnit = oProxyUnit;
            // Get device entities in order to get their presence status.
            // Make a query to get any device state.
            if (m_oProxyUnit != null)
            {
                // A single View query collects name, type and state for every device of the unit
                // at once.
                EntityGuidQuery query = new EntityGuidQuery(EntityQueryType.View);
                foreach (var deviceGuid in m_oProxyUnit.Devices)
                {
                    query.AddQuery(deviceGuid, EntityType.Device, ValidFlags.Name | ValidFlags.TypeGuid | ValidFlags.State);
                }

                // Query the device entities.
                if (query.QueryData.Count > 0)
                {
                    // Skipped when the unit has no devices, so no empty query is sent.
                    Proxy.EntityManager.ExecuteEntityQuery(query);
                }
            }
        }

        /// <param name="fLocalUpdate">The f local update.</param>
        public virtual void EntityStatusInvalidated(bool? fLocalUpdate)
        {
        }

        /// <param name="fLocalUpdate">The f local update.</param>
        public virtual void MembershipTableInvalidated(bool? fLocalUpdate)
        {
        }

        /// <param name="fLocalUpdate">The f local update.</param>
        public virtual void RunningStateInvalidated(bool? fLocalUpdate)
        {
        }

        /// <param name="fLocalUpdate">The f local update.</param>
        public virtual void EntityTableInvalidated(bool? fLocalUpdate)
        {
        }

        /// <param name="oEvent">The o event.</param>
        /// <param name="fLocalUpdate">The f local update.</param>
        /// <param name="fIsLast">The f is last.</param>
        public virtual void OnOtherEntityInvalidated(EventUpdateData oEvent, bool fLocalUpdate,
            bool fIsLast)
        {
        }

        /// <param name="oUpdateEvents">The o update events.</param>
        /// <param name="fLocalUpdate">The f local update.</param>
        public virtual bool IsRollbackNeeded(IList<EventUpdateData> oUpdateEvents, bool fLocalUpdate)
        {
            // The base panel never asks for a rollback, whatever update events arrive.
            return false;
        }

        public virtual void ResetState()
        {
        }

        /// <summary>
        ///     This gets called by the system to save the changes to the system.
        /// </summary>
        /// <returns>true if the state save is successful; otherwise, <c>false</c>.</returns>
        public virtual bool SaveState()
        {
            // The base panel has nothing to persist and always reports success.
            return true;
        }

        /// <summary>
        /// Sets the dirty state.
        /// User has input some invalid data.
        /// </summary>
        protected void SetDirty()
        {
            // Changed has no subscriber until the host attaches one, and raising it unguarded
            // would throw.
            if (Changed != null)
            {
                Changed();
            }
        }

        /// <summary>
        ///     Called when the UI is going to be removed from the panel, allows
        ///     to ask host the unload.
        /// </summary>
        protected bool OnPrepareUnload()
        {
            // Unloading is allowed when no handler is attached. With several handlers, only the
            // last handler's return value decides.
            return PrepareUnload == null || PrepareUnload();
        }


        #endregion

        #region Delegates

        /// <summary>
        ///     Prepare unload event handler.
        /// </summary>
        public delegate bool PrepareUnloadEventHandler();

        #endregion
    }
}
