using System;
using Lantedor.AccessControl.Common;
using Lantedor.AccessControl.Common.Interfaces.AccessControl;
using Lantedor.AccessControl.Interfaces.AccessResponses;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Base abstract class for an extension device driver.
    /// Base event handling mechanism. 
    /// Running state management.
    /// </summary>
    public abstract class ReaderExtensionBase : IReaderExtension, IRealDeviceExtension<IReader>
    {
        #region Fields
        /// <summary>
        /// Fixed at construction and stamped on every event created here, except the explicit-id
        /// tamper overload.
        /// </summary>
        readonly string m_reportingUniqueId;
        #endregion

        #region Abstract Properties
        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        public abstract IReader Descriptor { get; }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the event target.
        /// </summary>
        protected IOutPortOfExtensionEvents EventTarget
        {
            get;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Instantiate the base device driver.
        /// </summary>
        /// <param name="eventTarget">Established OutPort connection where notification will be emitted.</param>
        /// <param name="reportingUniqueId">The unique id of the device that will be used to sign raised events.</param>
        protected ReaderExtensionBase(IOutPortOfExtensionEvents eventTarget, string reportingUniqueId)
        {
            // The event target is not checked for null; every Raise method and the default
            // OnEventReceived enqueue on it directly.
            EventTarget = eventTarget;
            m_reportingUniqueId = reportingUniqueId;
        }
        #endregion

        #region Command functions

        /// <summary>
        /// DenyAccess command which is executed by the controller device in response to a RequestAccess command. Deny the access request based on block list, universal door status, door override, etc.
        /// </summary>
        public abstract void DenyAccess();

        /// <summary>
        /// Do not process the access request, but keep the client version for backward compatibility needs.
        /// </summary>
        public abstract void IgnoreAccessRequest();

        /// <summary>
        /// Activates the device's keypad to gather the pin code.
        /// </summary>
        /// <param name="timeout">the time to wait for the pin code.</param>
        public abstract void RequestPIN(TimeSpan timeout);

        #endregion

        #region Event Callback functions
        /// <summary>
        /// Override this function to intercept event before the event get added to the event queue.
        /// </summary>
        /// <param name="e">Event data</param>
        protected virtual void OnEventReceived(Lantedor.EventArgs<Lantedor.AccessControl.Interfaces.AccessResponses.Event> e)
        {
            // Subclasses that override this must enqueue themselves or the event is dropped.
            EventTarget.Enqueue(CreateEventReceived(e.Data));
        }
        /// <summary>
        /// Create an access requested event.
        /// </summary>
        /// <param name="e">Access request event args</param>
        public ExtensionEvent CreateAccessRequested(AccessRequestEventArgs e)
        {
            // TimestampUtc is copied from the event args as is; the args do not enforce a UTC
            // kind.
            return new ExtensionEvent.AccessRequested
            {
                DeviceUniqueId = m_reportingUniqueId,
                TimestampUtc = e.EventTimestamp,
                Event = e
            };
        }
        /// <summary>
        /// Create an event received event.
        /// Device should override this function when adding more info to a
        /// AccessControl event that contains info to be indexed in the database.
        /// </summary>
        /// <param name="e">Access response event</param>
        public ExtensionEvent CreateEventReceived(Lantedor.AccessControl.Interfaces.AccessResponses.Event e)
        {
            // The event is created with the reporting id given at construction, not any id carried
            // by the response event.
            return new ExtensionEvent.AccessResponseReported
            {
                DeviceUniqueId = m_reportingUniqueId,
                TimestampUtc = e.TimeStamp,
                Event = e
            };
        }
        /// <summary>
        /// Create a mixed-mode access requested event.
        /// </summary>
        /// <param name="e">Mixed-mode access request event args</param>
        public ExtensionEvent CreateMixedModeAccessRequested(MixedModeAccessRequestEventArgs e)
        {
            return new ExtensionEvent.MixedModeEventRaised
            {
                DeviceUniqueId = m_reportingUniqueId,
                Event = e,
                TimestampUtc = e.EventTimestamp
            };
        }
        /// <summary>
        /// Create a running state changed event.
        /// </summary>
        /// <param name="dateEventUtc">The date, in Utc time, to be annotated with the state change event.</param>
        /// <param name="isConnected">Indicate the running state of the driver. True indicate that the ControlUnit extension device is running</param>
        public ExtensionEvent CreateRunningStateChangedEvent(DateTime dateEventUtc, bool isConnected)
        {
            // Plain factory; RaiseRunningStateChanged goes through it, so an override returning
            // null suppresses the event.
            return new ExtensionEvent.DeviceConnectionStateChanged
            {
                DeviceUniqueId = m_reportingUniqueId,
                IsConnected = isConnected,
                TimestampUtc = dateEventUtc
            };
        }
        /// <summary>
        /// Create an device tamper event.
        /// </summary>
        /// <param name="datetimeUtc">Timestamp of the tamper event.</param>
        public ExtensionEvent CreateTamperedEvent(DateTime datetimeUtc)
        {
            // Source and DeviceUniqueId are both the reporting id; the other RaiseTampered
            // overload sets both to the explicit id.
            return new ExtensionEvent.DeviceTamperNotification
            {
                DeviceUniqueId = m_reportingUniqueId,
                TimestampUtc = datetimeUtc,
                Source = m_reportingUniqueId
            };
        }

        /// <summary>
        /// Raise running state changed event from device extension.
        /// </summary>
        /// <param name="dateEventUtc">Datetime in UTC when running state changed.</param>
        /// <param name="isConnected">Indicate the running state of the driver.
        /// True when device extension is running, false when extension device is not running or is stopped.</param>
        public virtual void RaiseRunningStateChanged(DateTime dateEventUtc, bool isConnected)
        {
            ExtensionEvent rstchgEventData = CreateRunningStateChangedEvent(dateEventUtc, isConnected);
            // Only an overridden factory can yield null here; the base implementation always
            // returns an event.
            if (rstchgEventData != null)
            {
                EventTarget.Enqueue(rstchgEventData);
            }
        }

        /// <summary>
        /// Raise the access request event.
        /// </summary>
        /// <param name="e">Event parameters</param>
        protected virtual void RaiseAccessRequest(AccessRequestEventArgs e)
        {
            EventTarget.Enqueue(CreateAccessRequested(e));
        }

        /// <summary>
        /// Raises the mixed mode access request event.
        /// </summary>
        /// <param name="e">Event parameters</param>
        protected virtual void RaiseMixedModeAccessRequest(MixedModeAccessRequestEventArgs e)
        {
            EventTarget.Enqueue(CreateMixedModeAccessRequested(e));
        }

        /// <summary>
        /// Raise the device tamper event.
        /// </summary>
        /// <param name="datetimeUtc">tamper event timestamp.</param>
        protected virtual void RaiseTampered(DateTime datetimeUtc)
        {
            EventTarget.Enqueue(CreateTamperedEvent(datetimeUtc));
        }

        /// <summary>
        /// Raise the device tamper event.
        /// </summary>
        /// <param name="datetimeUtc">tamper event timestamp.</param>
        /// <param name="explicitUniqueId">The device's unique id.</param>
        protected virtual void RaiseTampered(DateTime datetimeUtc, string explicitUniqueId)
        {
            // Bypasses CreateTamperedEvent, so overriding that factory does not affect events
            // raised through this overload.
            EventTarget.Enqueue(
                new ExtensionEvent.DeviceTamperNotification
                {
                    DeviceUniqueId = explicitUniqueId,
                    TimestampUtc = datetimeUtc,
                    Source = explicitUniqueId
                }
            );
        }
        #endregion
    }
}
