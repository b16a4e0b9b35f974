using Lantedor;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Interfaces.Devices
{
    /// <summary>
    /// Base input extension that turns simulated door and input conditions into events queued on
    /// EventTarget. The Begin* setters do no device work here; they only complete the callback, so
    /// subclasses override them to program real hardware.
    /// </summary>
    public class InputExtensionBase : IInputExtension
    {
        #region Fields
        private readonly string m_extensionUniqueId;

        /// <summary>
        /// Nullable so a subclass can leave it unset; AutomaticRequestToExit treats null the same
        /// as false.
        /// </summary>
        protected bool? m_fAutomaticRequestToExit;

        #endregion
        #region Ctor
        public InputExtensionBase(IOutPortOfExtensionEvents eventTarget, IInput descriptor, string extensionUniqueId)
        {
            EventTarget = eventTarget;
            // Both constructors start with automatic request-to-exit enabled.
            m_fAutomaticRequestToExit = true;
            Descriptor = descriptor;
            m_extensionUniqueId = extensionUniqueId;
        }
        public InputExtensionBase(IDeviceExtension parent, IInput descriptor, string extensionUniqueId)
        {
            // The parent's event port is read once here, so a later change to parent.EventTarget
            // is not seen by this input.
            EventTarget = parent.EventTarget;
            m_fAutomaticRequestToExit = true;
            Descriptor = descriptor;
            m_extensionUniqueId = extensionUniqueId;
        }
        #endregion


        #region Properties
        /// <summary>
        /// Gets a value indicating whether to do an automatic RequestToExit if the user has exited by a door
        /// </summary>
        public virtual bool AutomaticRequestToExit
        {
            // A null value counts as false.
            get { return m_fAutomaticRequestToExit.HasValue && m_fAutomaticRequestToExit.Value; }
        }

        /// <summary>
        /// Gets a value indicating whether this input can detect forced open (this depends on the capabilities of the device)
        /// </summary>
        public virtual bool CanDetectDoorForcedOpen
        {
            get { return Descriptor.CanDetectForceDoor; }
        }

        /// <summary>
        /// Gets a value indicating whether this input can detect that the door is open for too long (this depends on the capabilities of the device)
        /// </summary>
        public virtual bool CanDetectDoorOpenTooLong
        {
            get { return Descriptor.CanDetectDoorOpenTooLong; }
        }

        /// <summary>
        /// Gets a reference to the port where events are enqueued
        /// </summary>
        public IOutPortOfExtensionEvents EventTarget { get; private set; }

        /// <summary>
        /// Gets the object's descriptor
        /// </summary>
        public IInput Descriptor { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Programs the device to setup automatic exit of request 
        /// </summary>
        /// <param name="pfCallback">Callback to invoke once done</param>
        /// <param name="isRexUnlocking">The isRexUnlocking.</param>
        public virtual void BeginSetAutomaticRequestToExit(VoidDelegate<IInputExtension> pfCallback, bool isRexUnlocking)
        {
            // The callback runs synchronously on the caller's thread, before this method returns.
            // A null callback is allowed.
            if (pfCallback != null)
                pfCallback(this);
        }

        /// <summary>
        /// Programs the device to setup the amount of time how long the door can be kept open
        /// </summary>
        /// <param name="pfCallback">Callback to invoke once done</param>
        /// <param name="doorHeldTime">Time in seconds</param>
        public virtual void BeginSetDoorHeldOpenTime(VoidDelegate<IInputExtension> pfCallback, uint doorHeldTime)
        {
            if (pfCallback != null)
                pfCallback(this);
        }

        /// <summary>
        /// Programs the device to setup the amount of time allowed to dectect forte open
        /// </summary>
        /// <param name="pfCallback">Callback to invoke once done</param>
        /// <param name="rexOpenTime">Time in milliseconds</param>
        public virtual void BeginSetDoorRexOpenTime(VoidDelegate<IInputExtension> pfCallback, uint rexOpenTime)
        {
            if (pfCallback != null)
                pfCallback(this);
        }

        /// <summary>
        /// Simulates a DoorForcedOpen
        /// </summary>
        /// <param name="dateEventUtc">The UTC date of the event to raise</param>
        public virtual void RaiseDoorForcedOpen(System.DateTime dateEventUtc)
        {
            // The related entity is Guid.Empty, so the forced-open event carries only the input's
            // UniqueID.
            EventTarget.Enqueue(
                DeviceExtensionBase.CreateForcedOpenEvent(Descriptor.UniqueID, dateEventUtc, System.Guid.Empty));
        }

        /// <summary>
        /// Simulates a DoorOpenTooLong
        /// </summary>
        /// <param name="dateEventUtc">The UTC date of the event to raise</param>
        public virtual void RaiseDoorOpenTooLong(System.DateTime dateEventUtc)
        {
            EventTarget.Enqueue(
                DeviceExtensionBase.CreateHeldOpenEvent(Descriptor.UniqueID, dateEventUtc, System.Guid.Empty));
        }

        /// <summary>
        /// Simulates an input state change
        /// </summary>
        /// <param name="eNewState">The new state to simulate</param>
        /// <param name="dateEventUtc">The UTC date of the event to raise</param>
        public virtual void RaiseInputStateChanged(InputState eNewState, System.DateTime dateEventUtc)
        {
            EventTarget.Enqueue(DeviceExtensionBase.CreateInputStateChanged(Descriptor.UniqueID, eNewState, dateEventUtc));
        }

        /// <summary>
        /// Raises the device running state has changed.
        /// </summary>
        /// <param name="dateEventUtc">The UTC date of the event to raise</param>
        /// <param name="isConnected">true if the device is running, false otherwise.</param>
        public virtual void RaiseRunningStateChanged(System.DateTime dateEventUtc, bool isConnected)
        {
            var evt = DeviceExtensionBase.CreateRunningStateChanged(Descriptor.UniqueID, dateEventUtc, isConnected);
            // The factory may return null for some states; nothing is queued in that case.
            if (evt != null)
                EventTarget.Enqueue(evt);
        }

        /// <summary>
        /// Simulates a tampering event
        /// </summary>
        /// <param name="dateTamper">The UTC date of the event to raise</param>
        public virtual void RaiseTamper(System.DateTime dateTamper)
        {
            EventTarget.Enqueue(DeviceExtensionBase.CreateTamperedEvent(Descriptor.UniqueID, dateTamper));
        }
        #endregion
    }
}
