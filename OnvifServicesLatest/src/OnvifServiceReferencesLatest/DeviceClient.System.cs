/*
 * Exposes device operations over a WCF channel: setting and reading the clock, factory reset,
 * firmware upgrade, reboot, backup and restore, logs, support information and scopes. Each
 * operation is offered three ways: a blocking call, a Begin/End pair, and an event-based XxxAsync
 * call. The blocking and Begin/End members forward to the channel held by ClientBase. Each
 * XxxAsync member lazily caches three delegates in instance fields and hands them to
 * ClientBase.InvokeAsync. InvokeAsync calls OnBeginXxx with a boxed argument array, then OnEndXxx
 * to collect results into an object array, and finally OnXxxCompleted, which raises the public
 * Completed event. Operations that use request and response message objects keep those members as
 * explicit interface implementations, and public overloads wrap or unwrap them.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    using System.ServiceModel;
    
    
    public partial class DeviceClient : System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>, OnvifServicesLatest.OnvifServiceReferencesLatest.Device {
        /// <summary>
        /// Starts the device-information call without blocking. The outcome arrives later through
        /// the completion handler, which carries userState back so a caller can tell concurrent
        /// calls apart.
        /// </summary>
        public void GetDeviceInformationAsync(object userState) {
            // Each of the three delegates is created the first time a call needs it and is then
            // kept in its field, so later calls on this instance reuse the same delegate objects.
            if ((this.onBeginGetDeviceInformationDelegate == null)) {
                this.onBeginGetDeviceInformationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetDeviceInformation);
            }
            // The end delegate turns the finished IAsyncResult into the object array that
            // InvokeAsync later passes to the completion handler as Results.
            if ((this.onEndGetDeviceInformationDelegate == null)) {
                this.onEndGetDeviceInformationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetDeviceInformation);
            }
            // The completion callback is a SendOrPostCallback because InvokeAsync posts it through
            // the synchronization context captured when the call started, so a caller on a UI
            // thread gets the event raised on that thread.
            if ((this.onGetDeviceInformationCompletedDelegate == null)) {
                this.onGetDeviceInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDeviceInformationCompleted);
            }
            // Null is passed as the argument array because this overload takes no operation inputs
            // besides userState. InvokeAsync runs the begin delegate, then the end delegate, then
            // posts the completion callback.
            base.InvokeAsync(this.onBeginGetDeviceInformationDelegate, null, this.onEndGetDeviceInformationDelegate, this.onGetDeviceInformationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocks until the device replies. The four values go to the channel in parameter order,
        /// and a fault or communication error surfaces as an exception from this call.
        /// </summary>
        public void SetSystemDateAndTime(OnvifServicesLatest.OnvifServiceReferencesLatest.SetDateTimeType DateTimeType, bool DaylightSavings, OnvifServicesLatest.OnvifServiceReferencesLatest.TimeZone TimeZone, System.DateTime UTCDateTime) {
            base.Channel.SetSystemDateAndTime(DateTimeType, DaylightSavings, TimeZone, UTCDateTime);
        }
        
        /// <summary>
        /// Marked Advanced, so editors that honour EditorBrowsable hide it unless advanced members
        /// are shown. The IAsyncResult it returns must be passed to EndSetSystemDateAndTime to
        /// finish the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetSystemDateAndTime(OnvifServicesLatest.OnvifServiceReferencesLatest.SetDateTimeType DateTimeType, bool DaylightSavings, OnvifServicesLatest.OnvifServiceReferencesLatest.TimeZone TimeZone, System.DateTime UTCDateTime, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemDateAndTime(DateTimeType, DaylightSavings, TimeZone, UTCDateTime, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetSystemDateAndTime(System.IAsyncResult result) {
            // Ending the call is where any error from the request is thrown, so a caller that
            // never calls End does not learn whether the device accepted the time.
            base.Channel.EndSetSystemDateAndTime(result);
        }
        
        /// <summary>
        /// Called by InvokeAsync with the array built in SetSystemDateAndTimeAsync. Positions 0 to
        /// 3 must match that array's order, because each element is cast back to its exact type and
        /// a mismatched value type throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginSetSystemDateAndTime(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.SetDateTimeType inValues0 = ((OnvifServicesLatest.OnvifServiceReferencesLatest.SetDateTimeType)(inValues[0]));
            // Example: SetSystemDateAndTimeAsync(type, true, zone, time) stores the bool boxed at
            // index 1, and this cast unboxes it back to true before the Begin call.
            bool inValues1 = ((bool)(inValues[1]));
            OnvifServicesLatest.OnvifServiceReferencesLatest.TimeZone inValues2 = ((OnvifServicesLatest.OnvifServiceReferencesLatest.TimeZone)(inValues[2]));
            System.DateTime inValues3 = ((System.DateTime)(inValues[3]));
            return this.BeginSetSystemDateAndTime(inValues0, inValues1, inValues2, inValues3, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has no result values. The completion handler reads
        /// only Error, Cancelled and UserState, so no Results array is needed.
        /// </summary>
        private object[] OnEndSetSystemDateAndTime(System.IAsyncResult result) {
            this.EndSetSystemDateAndTime(result);
            return null;
        }
        
        /// <summary>
        /// Runs as the last step of InvokeAsync, with the completion arguments as state. When
        /// nothing is subscribed to SetSystemDateAndTimeCompleted, the outcome, including any
        /// error, is not reported anywhere.
        /// </summary>
        private void OnSetSystemDateAndTimeCompleted(object state) {
            if ((this.SetSystemDateAndTimeCompleted != null)) {
                // InvokeAsync supplies its completion state as InvokeAsyncCompletedEventArgs, so
                // this cast matches what ClientBase passes in.
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                // The ClientBase arguments are repackaged as plain AsyncCompletedEventArgs,
                // passing on the error, the cancel flag and the caller's userState.
                this.SetSystemDateAndTimeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards to the full overload with a null userState.
        /// </summary>
        public void SetSystemDateAndTimeAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.SetDateTimeType DateTimeType, bool DaylightSavings, OnvifServicesLatest.OnvifServiceReferencesLatest.TimeZone TimeZone, System.DateTime UTCDateTime) {
            this.SetSystemDateAndTimeAsync(DateTimeType, DaylightSavings, TimeZone, UTCDateTime, null);
        }
        
        /// <summary>
        /// Boxes the four inputs into an array in parameter order, so OnBeginSetSystemDateAndTime
        /// can read them back by index.
        /// </summary>
        public void SetSystemDateAndTimeAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.SetDateTimeType DateTimeType, bool DaylightSavings, OnvifServicesLatest.OnvifServiceReferencesLatest.TimeZone TimeZone, System.DateTime UTCDateTime, object userState) {
            if ((this.onBeginSetSystemDateAndTimeDelegate == null)) {
                this.onBeginSetSystemDateAndTimeDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginSetSystemDateAndTime);
            }
            if ((this.onEndSetSystemDateAndTimeDelegate == null)) {
                this.onEndSetSystemDateAndTimeDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndSetSystemDateAndTime);
            }
            if ((this.onSetSystemDateAndTimeCompletedDelegate == null)) {
                this.onSetSystemDateAndTimeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSystemDateAndTimeCompleted);
            }
            // The element order is a contract with OnBeginSetSystemDateAndTime: DateTimeType at 0,
            // DaylightSavings at 1, TimeZone at 2 and UTCDateTime at 3.
            base.InvokeAsync(this.onBeginSetSystemDateAndTimeDelegate, new object[] {
                        DateTimeType,
                        DaylightSavings,
                        TimeZone,
                        UTCDateTime}, this.onEndSetSystemDateAndTimeDelegate, this.onSetSystemDateAndTimeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking read of the device clock, returning the SystemDateTime reply from the channel.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.SystemDateTime GetSystemDateAndTime() {
            return base.Channel.GetSystemDateAndTime();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemDateAndTime(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemDateAndTime(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.SystemDateTime EndGetSystemDateAndTime(System.IAsyncResult result) {
            return base.Channel.EndGetSystemDateAndTime(result);
        }
        
        /// <summary>
        /// The operation takes no inputs and the async starter passes null, so the argument array
        /// plays no part here.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemDateAndTime(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemDateAndTime(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single result in a one-element array. That array becomes e.Results in the
        /// completion handler and is handed to GetSystemDateAndTimeCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetSystemDateAndTime(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.SystemDateTime retVal = this.EndGetSystemDateAndTime(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Unlike the set operations, this handler passes e.Results on, so subscribers receive the
        /// SystemDateTime through the event arguments.
        /// </summary>
        private void OnGetSystemDateAndTimeCompleted(object state) {
            if ((this.GetSystemDateAndTimeCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemDateAndTimeCompleted(this, new GetSystemDateAndTimeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSystemDateAndTimeAsync() {
            this.GetSystemDateAndTimeAsync(null);
        }
        
        /// <summary>
        /// Uses the same lazy delegate setup as the other XxxAsync methods, with a null argument
        /// array because the read has no inputs.
        /// </summary>
        public void GetSystemDateAndTimeAsync(object userState) {
            if ((this.onBeginGetSystemDateAndTimeDelegate == null)) {
                this.onBeginGetSystemDateAndTimeDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetSystemDateAndTime);
            }
            if ((this.onEndGetSystemDateAndTimeDelegate == null)) {
                this.onEndGetSystemDateAndTimeDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetSystemDateAndTime);
            }
            if ((this.onGetSystemDateAndTimeCompletedDelegate == null)) {
                this.onGetSystemDateAndTimeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemDateAndTimeCompleted);
            }
            base.InvokeAsync(this.onBeginGetSystemDateAndTimeDelegate, null, this.onEndGetSystemDateAndTimeDelegate, this.onGetSystemDateAndTimeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a factory-reset request of the given kind and blocks until the channel call
        /// returns.
        /// </summary>
        public void SetSystemFactoryDefault(OnvifServicesLatest.OnvifServiceReferencesLatest.FactoryDefaultType FactoryDefault) {
            base.Channel.SetSystemFactoryDefault(FactoryDefault);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetSystemFactoryDefault(OnvifServicesLatest.OnvifServiceReferencesLatest.FactoryDefaultType FactoryDefault, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemFactoryDefault(FactoryDefault, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetSystemFactoryDefault(System.IAsyncResult result) {
            base.Channel.EndSetSystemFactoryDefault(result);
        }
        
        /// <summary>
        /// Reads the single FactoryDefaultType from index 0 of the array built by
        /// SetSystemFactoryDefaultAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetSystemFactoryDefault(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.FactoryDefaultType inValues0 = ((OnvifServicesLatest.OnvifServiceReferencesLatest.FactoryDefaultType)(inValues[0]));
            return this.BeginSetSystemFactoryDefault(inValues0, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because no result values exist. An error thrown by
        /// EndSetSystemFactoryDefault propagates into InvokeAsync, which reports it through
        /// e.Error.
        /// </summary>
        private object[] OnEndSetSystemFactoryDefault(System.IAsyncResult result) {
            this.EndSetSystemFactoryDefault(result);
            return null;
        }
        
        /// <summary>
        /// With no subscriber to SetSystemFactoryDefaultCompleted, completion of the reset request
        /// is not reported.
        /// </summary>
        private void OnSetSystemFactoryDefaultCompleted(object state) {
            if ((this.SetSystemFactoryDefaultCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetSystemFactoryDefaultCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetSystemFactoryDefaultAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.FactoryDefaultType FactoryDefault) {
            this.SetSystemFactoryDefaultAsync(FactoryDefault, null);
        }
        
        public void SetSystemFactoryDefaultAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.FactoryDefaultType FactoryDefault, object userState) {
            if ((this.onBeginSetSystemFactoryDefaultDelegate == null)) {
                this.onBeginSetSystemFactoryDefaultDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginSetSystemFactoryDefault);
            }
            if ((this.onEndSetSystemFactoryDefaultDelegate == null)) {
                this.onEndSetSystemFactoryDefaultDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndSetSystemFactoryDefault);
            }
            if ((this.onSetSystemFactoryDefaultCompletedDelegate == null)) {
                this.onSetSystemFactoryDefaultCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSystemFactoryDefaultCompleted);
            }
            // The array holds one element, FactoryDefault, which OnBeginSetSystemFactoryDefault
            // unboxes at index 0.
            base.InvokeAsync(this.onBeginSetSystemFactoryDefaultDelegate, new object[] {
                        FactoryDefault}, this.onEndSetSystemFactoryDefaultDelegate, this.onSetSystemFactoryDefaultCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the firmware attachment and returns the string from the channel reply.
        /// </summary>
        public string UpgradeSystemFirmware(OnvifServicesLatest.OnvifServiceReferencesLatest.AttachmentData Firmware) {
            return base.Channel.UpgradeSystemFirmware(Firmware);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpgradeSystemFirmware(OnvifServicesLatest.OnvifServiceReferencesLatest.AttachmentData Firmware, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpgradeSystemFirmware(Firmware, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndUpgradeSystemFirmware(System.IAsyncResult result) {
            return base.Channel.EndUpgradeSystemFirmware(result);
        }
        
        /// <summary>
        /// Casts index 0 back to AttachmentData. Because this is a reference cast, a null element
        /// passes through as null rather than throwing.
        /// </summary>
        private System.IAsyncResult OnBeginUpgradeSystemFirmware(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.AttachmentData inValues0 = ((OnvifServicesLatest.OnvifServiceReferencesLatest.AttachmentData)(inValues[0]));
            return this.BeginUpgradeSystemFirmware(inValues0, callback, asyncState);
        }
        
        /// <summary>
        /// The returned string becomes the only element of the results array, which
        /// UpgradeSystemFirmwareCompletedEventArgs later receives.
        /// </summary>
        private object[] OnEndUpgradeSystemFirmware(System.IAsyncResult result) {
            string retVal = this.EndUpgradeSystemFirmware(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the results array together with the error, cancel flag and userState. With no
        /// subscriber, the returned string is discarded.
        /// </summary>
        private void OnUpgradeSystemFirmwareCompleted(object state) {
            if ((this.UpgradeSystemFirmwareCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.UpgradeSystemFirmwareCompleted(this, new UpgradeSystemFirmwareCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpgradeSystemFirmwareAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.AttachmentData Firmware) {
            this.UpgradeSystemFirmwareAsync(Firmware, null);
        }
        
        /// <summary>
        /// Caches the begin, end and completion delegates on first use and starts the upload with
        /// Firmware as the single argument.
        /// </summary>
        public void UpgradeSystemFirmwareAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.AttachmentData Firmware, object userState) {
            if ((this.onBeginUpgradeSystemFirmwareDelegate == null)) {
                this.onBeginUpgradeSystemFirmwareDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginUpgradeSystemFirmware);
            }
            if ((this.onEndUpgradeSystemFirmwareDelegate == null)) {
                this.onEndUpgradeSystemFirmwareDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndUpgradeSystemFirmware);
            }
            if ((this.onUpgradeSystemFirmwareCompletedDelegate == null)) {
                this.onUpgradeSystemFirmwareCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpgradeSystemFirmwareCompleted);
            }
            base.InvokeAsync(this.onBeginUpgradeSystemFirmwareDelegate, new object[] {
                        Firmware}, this.onEndUpgradeSystemFirmwareDelegate, this.onUpgradeSystemFirmwareCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Requests a reboot and returns the string from the channel reply.
        /// </summary>
        public string SystemReboot() {
            return base.Channel.SystemReboot();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSystemReboot(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSystemReboot(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndSystemReboot(System.IAsyncResult result) {
            return base.Channel.EndSystemReboot(result);
        }
        
        /// <summary>
        /// The reboot takes no inputs, so nothing is read from the argument array.
        /// </summary>
        private System.IAsyncResult OnBeginSystemReboot(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginSystemReboot(callback, asyncState);
        }
        
        /// <summary>
        /// The reply string is wrapped as the sole element of the results array.
        /// </summary>
        private object[] OnEndSystemReboot(System.IAsyncResult result) {
            string retVal = this.EndSystemReboot(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// SystemRebootCompletedEventArgs receives the results array, so subscribers can read the
        /// reply string.
        /// </summary>
        private void OnSystemRebootCompleted(object state) {
            if ((this.SystemRebootCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SystemRebootCompleted(this, new SystemRebootCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SystemRebootAsync() {
            this.SystemRebootAsync(null);
        }
        
        /// <summary>
        /// Passes null for the argument array because the reboot request carries no inputs.
        /// </summary>
        public void SystemRebootAsync(object userState) {
            if ((this.onBeginSystemRebootDelegate == null)) {
                this.onBeginSystemRebootDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginSystemReboot);
            }
            if ((this.onEndSystemRebootDelegate == null)) {
                this.onEndSystemRebootDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndSystemReboot);
            }
            if ((this.onSystemRebootCompletedDelegate == null)) {
                this.onSystemRebootCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSystemRebootCompleted);
            }
            base.InvokeAsync(this.onBeginSystemRebootDelegate, null, this.onEndSystemRebootDelegate, this.onSystemRebootCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit implementation of the message-based contract member. It can only be reached
        /// through a Device-typed reference, which is why the public overloads cast this to Device.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.RestoreSystem(OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemRequest request) {
            return base.Channel.RestoreSystem(request);
        }
        
        /// <summary>
        /// Wraps the backup array in a RestoreSystemRequest and calls the message-based member. The
        /// method returns nothing to the caller, and any channel error is thrown from here.
        /// </summary>
        public void RestoreSystem(OnvifServicesLatest.OnvifServiceReferencesLatest.BackupFile[] BackupFiles) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemRequest();
            inValue.BackupFiles = BackupFiles;
            // Casting to Device selects the explicit RestoreSystem(RestoreSystemRequest) rather
            // than this overload, so the call goes to the channel instead of recursing.
            OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).RestoreSystem(inValue);
        }
        
        /// <summary>
        /// Message-based Begin, reachable only through the Device interface. The public
        /// BeginRestoreSystem overload calls it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginRestoreSystem(OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRestoreSystem(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the request from BackupFiles and starts the message-based call. The returned
        /// IAsyncResult must be passed to the public EndRestoreSystem.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestoreSystem(OnvifServicesLatest.OnvifServiceReferencesLatest.BackupFile[] BackupFiles, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemRequest();
            inValue.BackupFiles = BackupFiles;
            // The explicit Begin member is only visible through the interface type, so the cast is
            // needed to reach it with a RestoreSystemRequest.
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginRestoreSystem(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Message-based End, returning the whole RestoreSystemResponse to the public
        /// EndRestoreSystem.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndRestoreSystem(System.IAsyncResult result) {
            return base.Channel.EndRestoreSystem(result);
        }
        
        /// <summary>
        /// Completes the call started by BeginRestoreSystem. Errors are thrown here, and the
        /// response is read through the explicit member but not returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRestoreSystem(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.RestoreSystemResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndRestoreSystem(result);
        }
        
        /// <summary>
        /// Casts index 0 back to the BackupFile array that RestoreSystemAsync placed there.
        /// </summary>
        private System.IAsyncResult OnBeginRestoreSystem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.BackupFile[] inValues0 = ((OnvifServicesLatest.OnvifServiceReferencesLatest.BackupFile[])(inValues[0]));
            return this.BeginRestoreSystem(inValues0, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the public EndRestoreSystem produces no result.
        /// </summary>
        private object[] OnEndRestoreSystem(System.IAsyncResult result) {
            this.EndRestoreSystem(result);
            return null;
        }
        
        /// <summary>
        /// Raises RestoreSystemCompleted with only the error, cancel flag and userState, because
        /// the restore has no result values.
        /// </summary>
        private void OnRestoreSystemCompleted(object state) {
            if ((this.RestoreSystemCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.RestoreSystemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RestoreSystemAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.BackupFile[] BackupFiles) {
            this.RestoreSystemAsync(BackupFiles, null);
        }
        
        /// <summary>
        /// Places BackupFiles as the single element of the argument array. Because the array is
        /// listed inside an object[] initializer, it stays one element and is not spread into
        /// separate arguments.
        /// </summary>
        public void RestoreSystemAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.BackupFile[] BackupFiles, object userState) {
            if ((this.onBeginRestoreSystemDelegate == null)) {
                this.onBeginRestoreSystemDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginRestoreSystem);
            }
            if ((this.onEndRestoreSystemDelegate == null)) {
                this.onEndRestoreSystemDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndRestoreSystem);
            }
            if ((this.onRestoreSystemCompletedDelegate == null)) {
                this.onRestoreSystemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestoreSystemCompleted);
            }
            base.InvokeAsync(this.onBeginRestoreSystemDelegate, new object[] {
                        BackupFiles}, this.onEndRestoreSystemDelegate, this.onRestoreSystemCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit message-based GetSystemBackup, called from the public overload through a Device
        /// cast.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.GetSystemBackup(OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupRequest request) {
            return base.Channel.GetSystemBackup(request);
        }
        
        /// <summary>
        /// Sends an empty GetSystemBackupRequest and returns the response's BackupFiles, so callers
        /// see a plain array rather than the message types.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.BackupFile[] GetSystemBackup() {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupRequest();
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).GetSystemBackup(inValue);
            return retVal.BackupFiles;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginGetSystemBackup(OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemBackup(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemBackup(System.AsyncCallback callback, object asyncState) {
            // A new request object is built for each call, since the operation has no inputs of
            // its own to carry.
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupRequest();
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginGetSystemBackup(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// The explicit End member returns the full response; the public EndGetSystemBackup then
        /// picks out BackupFiles.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndGetSystemBackup(System.IAsyncResult result) {
            return base.Channel.EndGetSystemBackup(result);
        }
        
        /// <summary>
        /// Completes the call started by BeginGetSystemBackup and returns only the BackupFiles
        /// field of the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.BackupFile[] EndGetSystemBackup(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetSystemBackupResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndGetSystemBackup(result);
            return retVal.BackupFiles;
        }
        
        private System.IAsyncResult OnBeginGetSystemBackup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemBackup(callback, asyncState);
        }
        
        /// <summary>
        /// Example: if the device returns two backup files, the results array has one element
        /// holding that two-item array, which GetSystemBackupCompletedEventArgs receives as
        /// e.Results.
        /// </summary>
        private object[] OnEndGetSystemBackup(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.BackupFile[] retVal = this.EndGetSystemBackup(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// The completion arguments receive the results array. With no subscriber, the backup files
        /// are discarded.
        /// </summary>
        private void OnGetSystemBackupCompleted(object state) {
            if ((this.GetSystemBackupCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemBackupCompleted(this, new GetSystemBackupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSystemBackupAsync() {
            this.GetSystemBackupAsync(null);
        }
        
        /// <summary>
        /// Passes a null argument array because OnBeginGetSystemBackup builds the request itself
        /// through BeginGetSystemBackup.
        /// </summary>
        public void GetSystemBackupAsync(object userState) {
            if ((this.onBeginGetSystemBackupDelegate == null)) {
                this.onBeginGetSystemBackupDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetSystemBackup);
            }
            if ((this.onEndGetSystemBackupDelegate == null)) {
                this.onEndGetSystemBackupDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetSystemBackup);
            }
            if ((this.onGetSystemBackupCompletedDelegate == null)) {
                this.onGetSystemBackupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemBackupCompleted);
            }
            base.InvokeAsync(this.onBeginGetSystemBackupDelegate, null, this.onEndGetSystemBackupDelegate, this.onGetSystemBackupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for the log of the given type, returned as the channel's SystemLog.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.SystemLog GetSystemLog(OnvifServicesLatest.OnvifServiceReferencesLatest.SystemLogType LogType) {
            return base.Channel.GetSystemLog(LogType);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemLog(OnvifServicesLatest.OnvifServiceReferencesLatest.SystemLogType LogType, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemLog(LogType, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.SystemLog EndGetSystemLog(System.IAsyncResult result) {
            return base.Channel.EndGetSystemLog(result);
        }
        
        /// <summary>
        /// Unboxes the SystemLogType that GetSystemLogAsync placed at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemLog(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.SystemLogType inValues0 = ((OnvifServicesLatest.OnvifServiceReferencesLatest.SystemLogType)(inValues[0]));
            return this.BeginGetSystemLog(inValues0, callback, asyncState);
        }
        
        /// <summary>
        /// The SystemLog is wrapped as the only element of the results array.
        /// </summary>
        private object[] OnEndGetSystemLog(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.SystemLog retVal = this.EndGetSystemLog(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Hands e.Results to GetSystemLogCompletedEventArgs along with the error, cancel flag and
        /// userState.
        /// </summary>
        private void OnGetSystemLogCompleted(object state) {
            if ((this.GetSystemLogCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemLogCompleted(this, new GetSystemLogCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSystemLogAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.SystemLogType LogType) {
            this.GetSystemLogAsync(LogType, null);
        }
        
        /// <summary>
        /// Same cached-delegate pattern as the other XxxAsync methods, with LogType as the single
        /// boxed argument.
        /// </summary>
        public void GetSystemLogAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.SystemLogType LogType, object userState) {
            if ((this.onBeginGetSystemLogDelegate == null)) {
                this.onBeginGetSystemLogDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetSystemLog);
            }
            if ((this.onEndGetSystemLogDelegate == null)) {
                this.onEndGetSystemLogDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetSystemLog);
            }
            if ((this.onGetSystemLogCompletedDelegate == null)) {
                this.onGetSystemLogCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemLogCompleted);
            }
            base.InvokeAsync(this.onBeginGetSystemLogDelegate, new object[] {
                        LogType}, this.onEndGetSystemLogDelegate, this.onGetSystemLogCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request that returns the SupportInformation object from the channel.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.SupportInformation GetSystemSupportInformation() {
            return base.Channel.GetSystemSupportInformation();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemSupportInformation(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemSupportInformation(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.SupportInformation EndGetSystemSupportInformation(System.IAsyncResult result) {
            return base.Channel.EndGetSystemSupportInformation(result);
        }
        
        private System.IAsyncResult OnBeginGetSystemSupportInformation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemSupportInformation(callback, asyncState);
        }
        
        /// <summary>
        /// The SupportInformation reply is wrapped as the single element of the results array.
        /// </summary>
        private object[] OnEndGetSystemSupportInformation(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.SupportInformation retVal = this.EndGetSystemSupportInformation(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// With no subscriber, the support information fetched by the call is discarded.
        /// </summary>
        private void OnGetSystemSupportInformationCompleted(object state) {
            if ((this.GetSystemSupportInformationCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemSupportInformationCompleted(this, new GetSystemSupportInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSystemSupportInformationAsync() {
            this.GetSystemSupportInformationAsync(null);
        }
        
        /// <summary>
        /// Passes null for the argument array because this request has no inputs.
        /// </summary>
        public void GetSystemSupportInformationAsync(object userState) {
            if ((this.onBeginGetSystemSupportInformationDelegate == null)) {
                this.onBeginGetSystemSupportInformationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetSystemSupportInformation);
            }
            if ((this.onEndGetSystemSupportInformationDelegate == null)) {
                this.onEndGetSystemSupportInformationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetSystemSupportInformation);
            }
            if ((this.onGetSystemSupportInformationCompletedDelegate == null)) {
                this.onGetSystemSupportInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemSupportInformationCompleted);
            }
            base.InvokeAsync(this.onBeginGetSystemSupportInformationDelegate, null, this.onEndGetSystemSupportInformationDelegate, this.onGetSystemSupportInformationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit message-based GetScopes, reached from GetScopes() through a Device cast.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.GetScopes(OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesRequest request) {
            return base.Channel.GetScopes(request);
        }
        
        /// <summary>
        /// Sends an empty GetScopesRequest and returns the response's Scopes array, so callers get
        /// the scope list without the message wrapper.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.Scope[] GetScopes() {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesRequest();
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).GetScopes(inValue);
            return retVal.Scopes;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginGetScopes(OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// Creates the request and starts the message-based call. Finish it with the public
        /// EndGetScopes to obtain the Scope array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetScopes(System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesRequest();
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginGetScopes(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndGetScopes(System.IAsyncResult result) {
            return base.Channel.EndGetScopes(result);
        }
        
        /// <summary>
        /// Takes Scopes out of the response returned by the explicit End member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.Scope[] EndGetScopes(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetScopesResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndGetScopes(result);
            return retVal.Scopes;
        }
        
        private System.IAsyncResult OnBeginGetScopes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetScopes(callback, asyncState);
        }
        
        /// <summary>
        /// Example: a reply with three scopes gives a Results array of length 1 whose element is
        /// the three-item Scope array.
        /// </summary>
        private object[] OnEndGetScopes(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.Scope[] retVal = this.EndGetScopes(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// GetScopesCompletedEventArgs receives the results array along with the error, cancel flag
        /// and userState.
        /// </summary>
        private void OnGetScopesCompleted(object state) {
            if ((this.GetScopesCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetScopesCompleted(this, new GetScopesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetScopesAsync() {
            this.GetScopesAsync(null);
        }
        
        /// <summary>
        /// Passes null for the argument array because OnBeginGetScopes creates the request through
        /// BeginGetScopes.
        /// </summary>
        public void GetScopesAsync(object userState) {
            if ((this.onBeginGetScopesDelegate == null)) {
                this.onBeginGetScopesDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetScopes);
            }
            if ((this.onEndGetScopesDelegate == null)) {
                this.onEndGetScopesDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetScopes);
            }
            if ((this.onGetScopesCompletedDelegate == null)) {
                this.onGetScopesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetScopesCompleted);
            }
            base.InvokeAsync(this.onBeginGetScopesDelegate, null, this.onEndGetScopesDelegate, this.onGetScopesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit message-based SetScopes, taking and returning the request and response types.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.SetScopesResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.SetScopes(OnvifServicesLatest.OnvifServiceReferencesLatest.SetScopesRequest request) {
            return base.Channel.SetScopes(request);
        }
        
        /// <summary>
        /// Copies the string array into a SetScopesRequest and sends it through the explicit
        /// member. The caller gets nothing back, and an error from the channel is thrown here.
        /// </summary>
        public void SetScopes(string[] Scopes) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.SetScopesRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.SetScopesRequest();
            inValue.Scopes = Scopes;
            // Casting to Device selects the explicit message overload rather than recursing into
            // SetScopes(string[]).
            OnvifServicesLatest.OnvifServiceReferencesLatest.SetScopesResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).SetScopes(inValue);
        }
        
        /// <summary>
        /// Message-based Begin for SetScopes, forwarding the request, callback and state to the
        /// channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginSetScopes(OnvifServicesLatest.OnvifServiceReferencesLatest.SetScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetScopes(request, callback, asyncState);
        }
    }
}
