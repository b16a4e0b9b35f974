/*
 * Sends media configuration commands and queries to a remote service through the WCF channel
 * inherited from ClientBase, in three calling styles per operation: a blocking call, a Begin/End
 * pair, and an event-based Async method. The compatible audio decoder query wraps a profile token
 * in a request message and returns only the Configurations array from the response; the setter
 * operations pass a configuration object and a ForcePersistence flag straight to the channel and
 * return nothing. On the event-based path, the Async method packs its arguments into an object
 * array, lazily creates three cached delegates, and hands them to ClientBase.InvokeAsync.
 * InvokeAsync then calls the OnBegin method, which unpacks the array into a Begin call, then the
 * OnEnd method, which calls End and wraps any result. Finally it calls the OnCompleted method,
 * which raises the matching Completed event when it has subscribers.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    /// <remarks/>
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Media.GetCompatibleAudioDecoderConfigurations(OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsRequest request) {
            // Explicit implementation of the Media contract member that takes the whole request
            // message. It forwards to the channel proxy, which sends the request and blocks until
            // a response or fault arrives. Being explicit, it is reachable only through a
            // Media-typed reference, which is why the overloads below cast this to Media.
            return base.Channel.GetCompatibleAudioDecoderConfigurations(request);
        }
        
        /// <summary>
        /// Lets callers pass just a profile token. The method builds the request message, runs the
        /// blocking call, and unwraps the response, so callers never handle the message types
        /// themselves.
        /// </summary>
        public AudioDecoderConfiguration[] GetCompatibleAudioDecoderConfigurations(string ProfileToken) {
            // A new request object is made on every call, so concurrent calls on one client do not
            // share request state.
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsRequest();
            // ProfileToken is the only request field set, and it is copied without checks, so a
            // null token goes to the service as is.
            inValue.ProfileToken = ProfileToken;
            // The cast to Media is required because the request-taking overload is an explicit
            // interface member. Without the cast the call would not bind, since the class exposes
            // no public overload taking the request type. For token "p1", the request carries
            // ProfileToken "p1" and the service's reply comes back as retVal.
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Media)(this)).GetCompatibleAudioDecoderConfigurations(inValue);
            // Only the Configurations array is returned. Any other data on the response object is
            // dropped here.
            return retVal.Configurations;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Media.BeginGetCompatibleAudioDecoderConfigurations(OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            // Starts the request-message call without blocking. The returned IAsyncResult must
            // later be given to EndGetCompatibleAudioDecoderConfigurations to collect the response
            // or the error.
            return base.Channel.BeginGetCompatibleAudioDecoderConfigurations(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleAudioDecoderConfigurations(string ProfileToken, System.AsyncCallback callback, object asyncState) {
            // Mirrors the blocking token overload: it wraps the token in a fresh request and
            // starts the call. The callback and asyncState go through untouched, so the callback
            // sees asyncState as the IAsyncResult's AsyncState.
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            // Same explicit-interface cast as in the blocking overload, here reaching the Begin
            // member that takes the request message.
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Media)(this)).BeginGetCompatibleAudioDecoderConfigurations(inValue, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Media.EndGetCompatibleAudioDecoderConfigurations(System.IAsyncResult result) {
            // Completes the call started by the matching Begin. If the call is still running it
            // waits, and a fault or communication failure is raised as an exception from this
            // call.
            return base.Channel.EndGetCompatibleAudioDecoderConfigurations(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioDecoderConfiguration[] EndGetCompatibleAudioDecoderConfigurations(System.IAsyncResult result) {
            // Must receive the IAsyncResult from BeginGetCompatibleAudioDecoderConfigurations on
            // this client, not one from another operation, because the channel pairs End with its
            // own Begin.
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Media)(this)).EndGetCompatibleAudioDecoderConfigurations(result);
            // Like the blocking overload, this hands back just the Configurations array from the
            // response.
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Target of the BeginOperationDelegate that InvokeAsync calls. inValues is the array built
        /// in GetCompatibleAudioDecoderConfigurationsAsync, so element 0 holds the profile token.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleAudioDecoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // A reference cast: if the element is null the token is null, and a non-string element
            // throws InvalidCastException before any request is sent.
            string ProfileToken = ((string)(inValues[0]));
            return this.BeginGetCompatibleAudioDecoderConfigurations(ProfileToken, callback, asyncState);
        }
        
        /// <summary>
        /// Target of the EndOperationDelegate. It collects the result and packs it into a
        /// one-element array, so the completed handler finds the configurations at Results[0].
        /// </summary>
        private object[] OnEndGetCompatibleAudioDecoderConfigurations(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.AudioDecoderConfiguration[] retVal = this.EndGetCompatibleAudioDecoderConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs after the End step through the SendOrPostCallback given to InvokeAsync. ClientBase
        /// posts it through the AsyncOperation created for the call, so it runs on the
        /// synchronization context current when the Async method was called, where one exists.
        /// </summary>
        private void OnGetCompatibleAudioDecoderConfigurationsCompleted(object state) {
            // With no subscribers, nothing happens: both the configurations and any error from the
            // call are dropped without notice.
            if ((this.GetCompatibleAudioDecoderConfigurationsCompleted != null)) {
                // state is the InvokeAsyncCompletedEventArgs that ClientBase passes to this
                // callback. Calling the method with any other object would fail the cast.
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs)(state));
                // The four values from ClientBase (result array, error, cancelled flag and user
                // state) are passed into the typed event args. Subscribers should check Error
                // before reading the result.
                this.GetCompatibleAudioDecoderConfigurationsCompleted(this, new OnvifServicesLatest.OnvifServiceReferencesLatest.GetCompatibleAudioDecoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCompatibleAudioDecoderConfigurationsAsync(string ProfileToken) {
            // Passes a null userState, so a handler cannot tell apart overlapping calls made
            // through this overload.
            this.GetCompatibleAudioDecoderConfigurationsAsync(ProfileToken, null);
        }

        /// <remarks/>
        public void GetCompatibleAudioDecoderConfigurationsAsync(string ProfileToken, object userState) {
            // The three delegates are created on the first Async call and kept in instance fields.
            // Later calls reuse the same delegate objects instead of allocating new ones each
            // time.
            if ((this.onBeginGetCompatibleAudioDecoderConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleAudioDecoderConfigurationsDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.BeginOperationDelegate(this.OnBeginGetCompatibleAudioDecoderConfigurations);
            }
            if ((this.onEndGetCompatibleAudioDecoderConfigurationsDelegate == null)) {
                this.onEndGetCompatibleAudioDecoderConfigurationsDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.EndOperationDelegate(this.OnEndGetCompatibleAudioDecoderConfigurations);
            }
            if ((this.onGetCompatibleAudioDecoderConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleAudioDecoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleAudioDecoderConfigurationsCompleted);
            }
            // InvokeAsync returns at once, and the outcome arrives only through the Completed
            // event. The single-element array here must match the index that
            // OnBeginGetCompatibleAudioDecoderConfigurations reads.
            base.InvokeAsync(this.onBeginGetCompatibleAudioDecoderConfigurationsDelegate, new object[] {
                        ProfileToken}, this.onEndGetCompatibleAudioDecoderConfigurationsDelegate, this.onGetCompatibleAudioDecoderConfigurationsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void SetVideoSourceConfiguration(VideoSourceConfiguration Configuration, bool ForcePersistence) {
            // Blocking setter with no reply value. The call returns once the service acknowledges
            // it, and a fault from the service comes back as an exception thrown here.
            // Configuration is passed without validation.
            base.Channel.SetVideoSourceConfiguration(Configuration, ForcePersistence);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetVideoSourceConfiguration(VideoSourceConfiguration Configuration, bool ForcePersistence, System.AsyncCallback callback, object asyncState) {
            // Starts the video source update without blocking. The two payload arguments go to the
            // channel in the same order as in the blocking call, with callback and asyncState
            // passed through untouched.
            return base.Channel.BeginSetVideoSourceConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetVideoSourceConfiguration(System.IAsyncResult result) {
            // Has no result to return. Its job is to finish the exchange and raise any fault or
            // transport error from the call begun with BeginSetVideoSourceConfiguration.
            base.Channel.EndSetVideoSourceConfiguration(result);
        }
        
        /// <summary>
        /// Unpacks the two-element array built in SetVideoSourceConfigurationAsync: index 0 is the
        /// configuration, and index 1 is the boxed flag.
        /// </summary>
        private System.IAsyncResult OnBeginSetVideoSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.VideoSourceConfiguration Configuration = ((OnvifServicesLatest.OnvifServiceReferencesLatest.VideoSourceConfiguration)(inValues[0]));
            // Unboxing to bool needs a boxed bool at index 1. A null element throws
            // NullReferenceException and any other type throws InvalidCastException, so the array
            // layout and this method must change together.
            bool ForcePersistence = ((bool)(inValues[1]));
            return this.BeginSetVideoSourceConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <summary>
        /// Only completes the call. The null return tells InvokeAsync there are no result values,
        /// and the completed handler never reads Results for this operation.
        /// </summary>
        private object[] OnEndSetVideoSourceConfiguration(System.IAsyncResult result) {
            this.EndSetVideoSourceConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetVideoSourceConfigurationCompleted with the outcome of the asynchronous update.
        /// With no subscribers, a failed update goes unreported.
        /// </summary>
        private void OnSetVideoSourceConfigurationCompleted(object state) {
            if ((this.SetVideoSourceConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs)(state));
                // Uses plain AsyncCompletedEventArgs because there is no payload. Subscribers
                // learn of failure only through Error, and can match the call through UserState.
                this.SetVideoSourceConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetVideoSourceConfigurationAsync(VideoSourceConfiguration Configuration, bool ForcePersistence) {
            // Forwards with a null userState. Use the three-argument overload when several updates
            // may be in flight and the handler must tell them apart.
            this.SetVideoSourceConfigurationAsync(Configuration, ForcePersistence, null);
        }
        
        /// <remarks/>
        public void SetVideoSourceConfigurationAsync(VideoSourceConfiguration Configuration, bool ForcePersistence, object userState) {
            // Creates the begin, end and completed delegates for this operation once per client
            // instance. After the first call the cached delegates are reused.
            if ((this.onBeginSetVideoSourceConfigurationDelegate == null)) {
                this.onBeginSetVideoSourceConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.BeginOperationDelegate(this.OnBeginSetVideoSourceConfiguration);
            }
            if ((this.onEndSetVideoSourceConfigurationDelegate == null)) {
                this.onEndSetVideoSourceConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.EndOperationDelegate(this.OnEndSetVideoSourceConfiguration);
            }
            if ((this.onSetVideoSourceConfigurationCompletedDelegate == null)) {
                this.onSetVideoSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetVideoSourceConfigurationCompleted);
            }
            // ForcePersistence is boxed into the array here. Configuration then ForcePersistence
            // matches indices 0 and 1 in OnBeginSetVideoSourceConfiguration, and swapping them
            // would make the unboxing cast there fail.
            base.InvokeAsync(this.onBeginSetVideoSourceConfigurationDelegate, new object[] {
                        Configuration,
                        ForcePersistence}, this.onEndSetVideoSourceConfigurationDelegate, this.onSetVideoSourceConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void SetVideoEncoderConfiguration(VideoEncoderConfiguration Configuration, bool ForcePersistence) {
            // Blocks until the service accepts or rejects the encoder configuration. A rejection
            // arrives as an exception, and success returns nothing.
            base.Channel.SetVideoEncoderConfiguration(Configuration, ForcePersistence);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetVideoEncoderConfiguration(VideoEncoderConfiguration Configuration, bool ForcePersistence, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of the encoder update. Pair it with
            // EndSetVideoEncoderConfiguration, and pass in the IAsyncResult returned here.
            return base.Channel.BeginSetVideoEncoderConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetVideoEncoderConfiguration(System.IAsyncResult result) {
            // Waits if the call is still running and raises any fault. Skipping it leaves an error
            // from the Begin call unobserved.
            base.Channel.EndSetVideoEncoderConfiguration(result);
        }
        
        /// <summary>
        /// Called by InvokeAsync with the array from SetVideoEncoderConfigurationAsync. Element 0
        /// is cast to VideoEncoderConfiguration, so a different configuration type there throws
        /// InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginSetVideoEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.VideoEncoderConfiguration Configuration = ((OnvifServicesLatest.OnvifServiceReferencesLatest.VideoEncoderConfiguration)(inValues[0]));
            // For example, an array built with ForcePersistence true yields true here. A missing
            // second element would throw IndexOutOfRangeException.
            bool ForcePersistence = ((bool)(inValues[1]));
            return this.BeginSetVideoEncoderConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <summary>
        /// Finishing the call is all that is needed. Returning null is enough, since
        /// OnSetVideoEncoderConfigurationCompleted builds args without results.
        /// </summary>
        private object[] OnEndSetVideoEncoderConfiguration(System.IAsyncResult result) {
            this.EndSetVideoEncoderConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Delivered through the call's synchronization context after the End step, and does
        /// nothing when SetVideoEncoderConfigurationCompleted has no subscribers.
        /// </summary>
        private void OnSetVideoEncoderConfigurationCompleted(object state) {
            if ((this.SetVideoEncoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs)(state));
                // Errors raised by EndSetVideoEncoderConfiguration during InvokeAsync's end step
                // reach subscribers as e.Error here, not as a thrown exception.
                this.SetVideoEncoderConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetVideoEncoderConfigurationAsync(VideoEncoderConfiguration Configuration, bool ForcePersistence) {
            // Convenience overload that supplies a null user state.
            this.SetVideoEncoderConfigurationAsync(Configuration, ForcePersistence, null);
        }
        
        /// <remarks/>
        public void SetVideoEncoderConfigurationAsync(VideoEncoderConfiguration Configuration, bool ForcePersistence, object userState) {
            // Lazy, per-instance creation of the encoder operation's delegates, so repeated Async
            // calls reuse the same three delegate objects.
            if ((this.onBeginSetVideoEncoderConfigurationDelegate == null)) {
                this.onBeginSetVideoEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.BeginOperationDelegate(this.OnBeginSetVideoEncoderConfiguration);
            }
            if ((this.onEndSetVideoEncoderConfigurationDelegate == null)) {
                this.onEndSetVideoEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.EndOperationDelegate(this.OnEndSetVideoEncoderConfiguration);
            }
            if ((this.onSetVideoEncoderConfigurationCompletedDelegate == null)) {
                this.onSetVideoEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetVideoEncoderConfigurationCompleted);
            }
            // Hands the two boxed arguments and the cached delegates to ClientBase and returns at
            // once. The array order matches OnBeginSetVideoEncoderConfiguration.
            base.InvokeAsync(this.onBeginSetVideoEncoderConfigurationDelegate, new object[] {
                        Configuration,
                        ForcePersistence}, this.onEndSetVideoEncoderConfigurationDelegate, this.onSetVideoEncoderConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void SetAudioSourceConfiguration(AudioSourceConfiguration Configuration, bool ForcePersistence) {
            // Synchronous audio source update. The caller's thread waits for the service's reply,
            // and a fault becomes an exception.
            base.Channel.SetAudioSourceConfiguration(Configuration, ForcePersistence);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioSourceConfiguration(AudioSourceConfiguration Configuration, bool ForcePersistence, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start. The IAsyncResult it returns is the only handle for collecting
            // completion through EndSetAudioSourceConfiguration.
            return base.Channel.BeginSetAudioSourceConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetAudioSourceConfiguration(System.IAsyncResult result) {
            // Completes the audio source call and raises any stored error. It must be called once
            // for each Begin.
            base.Channel.EndSetAudioSourceConfiguration(result);
        }
        
        /// <summary>
        /// Unpacks index 0 as AudioSourceConfiguration and index 1 as the flag, matching the order
        /// that SetAudioSourceConfigurationAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginSetAudioSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.AudioSourceConfiguration Configuration = ((OnvifServicesLatest.OnvifServiceReferencesLatest.AudioSourceConfiguration)(inValues[0]));
            bool ForcePersistence = ((bool)(inValues[1]));
            return this.BeginSetAudioSourceConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <summary>
        /// Calls End so that failures surface during InvokeAsync's end step, then returns null
        /// because the operation has no output values.
        /// </summary>
        private object[] OnEndSetAudioSourceConfiguration(System.IAsyncResult result) {
            this.EndSetAudioSourceConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Converts ClientBase's completion state into the public event for the audio source
        /// update, and only when the event has subscribers.
        /// </summary>
        private void OnSetAudioSourceConfigurationCompleted(object state) {
            if ((this.SetAudioSourceConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs)(state));
                // Cancelled and UserState are passed through as ClientBase reported them, along
                // with any Error.
                this.SetAudioSourceConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetAudioSourceConfigurationAsync(AudioSourceConfiguration Configuration, bool ForcePersistence) {
            // Same as the three-argument form with userState null.
            this.SetAudioSourceConfigurationAsync(Configuration, ForcePersistence, null);
        }
        
        /// <remarks/>
        public void SetAudioSourceConfigurationAsync(AudioSourceConfiguration Configuration, bool ForcePersistence, object userState) {
            // The first call fills the three cached delegate fields for this operation, and later
            // calls skip straight to InvokeAsync.
            if ((this.onBeginSetAudioSourceConfigurationDelegate == null)) {
                this.onBeginSetAudioSourceConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.BeginOperationDelegate(this.OnBeginSetAudioSourceConfiguration);
            }
            if ((this.onEndSetAudioSourceConfigurationDelegate == null)) {
                this.onEndSetAudioSourceConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.EndOperationDelegate(this.OnEndSetAudioSourceConfiguration);
            }
            if ((this.onSetAudioSourceConfigurationCompletedDelegate == null)) {
                this.onSetAudioSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioSourceConfigurationCompleted);
            }
            // Starts the audio source update in the background. The outcome is reported only
            // through SetAudioSourceConfigurationCompleted.
            base.InvokeAsync(this.onBeginSetAudioSourceConfigurationDelegate, new object[] {
                        Configuration,
                        ForcePersistence}, this.onEndSetAudioSourceConfigurationDelegate, this.onSetAudioSourceConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void SetAudioEncoderConfiguration(AudioEncoderConfiguration Configuration, bool ForcePersistence) {
            // Blocking audio encoder update. Nothing is returned on success, and a service fault
            // is thrown to the caller.
            base.Channel.SetAudioEncoderConfiguration(Configuration, ForcePersistence);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioEncoderConfiguration(AudioEncoderConfiguration Configuration, bool ForcePersistence, System.AsyncCallback callback, object asyncState) {
            // Begins the audio encoder update, passing the payload, callback and asyncState to the
            // channel in order.
            return base.Channel.BeginSetAudioEncoderConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetAudioEncoderConfiguration(System.IAsyncResult result) {
            // Ends the audio encoder call. It blocks until done if needed, then raises any fault.
            base.Channel.EndSetAudioEncoderConfiguration(result);
        }
        
        /// <summary>
        /// Casts index 0 to AudioEncoderConfiguration. If the array came from a different
        /// operation's Async method, this cast throws.
        /// </summary>
        private System.IAsyncResult OnBeginSetAudioEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.AudioEncoderConfiguration Configuration = ((OnvifServicesLatest.OnvifServiceReferencesLatest.AudioEncoderConfiguration)(inValues[0]));
            // Unboxes the flag at index 1. The flag is a value type, so a null element here throws
            // instead of yielding false.
            bool ForcePersistence = ((bool)(inValues[1]));
            return this.BeginSetAudioEncoderConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the audio encoder call and has no result values to hand back, so it returns
        /// null.
        /// </summary>
        private object[] OnEndSetAudioEncoderConfiguration(System.IAsyncResult result) {
            this.EndSetAudioEncoderConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// The completed callback for the audio encoder operation. Without subscribers, the result
        /// of the call is lost.
        /// </summary>
        private void OnSetAudioEncoderConfigurationCompleted(object state) {
            if ((this.SetAudioEncoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs)(state));
                // The args carry only error, cancellation and user state, because this operation
                // has no return value.
                this.SetAudioEncoderConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetAudioEncoderConfigurationAsync(AudioEncoderConfiguration Configuration, bool ForcePersistence) {
            // Forwards with no user state.
            this.SetAudioEncoderConfigurationAsync(Configuration, ForcePersistence, null);
        }
        
        /// <remarks/>
        public void SetAudioEncoderConfigurationAsync(AudioEncoderConfiguration Configuration, bool ForcePersistence, object userState) {
            // Creates this operation's three delegates on first use and caches them for the life
            // of the client.
            if ((this.onBeginSetAudioEncoderConfigurationDelegate == null)) {
                this.onBeginSetAudioEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.BeginOperationDelegate(this.OnBeginSetAudioEncoderConfiguration);
            }
            if ((this.onEndSetAudioEncoderConfigurationDelegate == null)) {
                this.onEndSetAudioEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.EndOperationDelegate(this.OnEndSetAudioEncoderConfiguration);
            }
            if ((this.onSetAudioEncoderConfigurationCompletedDelegate == null)) {
                this.onSetAudioEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioEncoderConfigurationCompleted);
            }
            // The argument order Configuration, ForcePersistence must match the reads in
            // OnBeginSetAudioEncoderConfiguration.
            base.InvokeAsync(this.onBeginSetAudioEncoderConfigurationDelegate, new object[] {
                        Configuration,
                        ForcePersistence}, this.onEndSetAudioEncoderConfigurationDelegate, this.onSetAudioEncoderConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void SetVideoAnalyticsConfiguration(VideoAnalyticsConfiguration Configuration, bool ForcePersistence) {
            // Synchronous video analytics update. It blocks until the reply arrives and throws on
            // fault.
            base.Channel.SetVideoAnalyticsConfiguration(Configuration, ForcePersistence);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetVideoAnalyticsConfiguration(VideoAnalyticsConfiguration Configuration, bool ForcePersistence, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start for the analytics update. The returned handle must go to
            // EndSetVideoAnalyticsConfiguration.
            return base.Channel.BeginSetVideoAnalyticsConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetVideoAnalyticsConfiguration(System.IAsyncResult result) {
            // Collects completion of the analytics call, raising any fault captured since Begin.
            base.Channel.EndSetVideoAnalyticsConfiguration(result);
        }
        
        /// <summary>
        /// Rebuilds the typed arguments from InvokeAsync's object array. Index 0 must be a
        /// VideoAnalyticsConfiguration or null.
        /// </summary>
        private System.IAsyncResult OnBeginSetVideoAnalyticsConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.VideoAnalyticsConfiguration Configuration = ((OnvifServicesLatest.OnvifServiceReferencesLatest.VideoAnalyticsConfiguration)(inValues[0]));
            // Index 1 must hold a boxed bool. SetVideoAnalyticsConfigurationAsync guarantees this
            // because its parameter is typed bool.
            bool ForcePersistence = ((bool)(inValues[1]));
            return this.BeginSetVideoAnalyticsConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null after ending the call, since the analytics update yields nothing to report.
        /// </summary>
        private object[] OnEndSetVideoAnalyticsConfiguration(System.IAsyncResult result) {
            this.EndSetVideoAnalyticsConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Invoked on the call's synchronization context to raise
        /// SetVideoAnalyticsConfigurationCompleted, and only when that event has handlers.
        /// </summary>
        private void OnSetVideoAnalyticsConfigurationCompleted(object state) {
            if ((this.SetVideoAnalyticsConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs)(state));
                // Subscribers must check Error to know whether the device accepted the analytics
                // configuration.
                this.SetVideoAnalyticsConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetVideoAnalyticsConfigurationAsync(VideoAnalyticsConfiguration Configuration, bool ForcePersistence) {
            // Null user state variant.
            this.SetVideoAnalyticsConfigurationAsync(Configuration, ForcePersistence, null);
        }
        
        /// <remarks/>
        public void SetVideoAnalyticsConfigurationAsync(VideoAnalyticsConfiguration Configuration, bool ForcePersistence, object userState) {
            // Reuses the cached analytics delegates after the first call instead of creating new
            // ones each time.
            if ((this.onBeginSetVideoAnalyticsConfigurationDelegate == null)) {
                this.onBeginSetVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.BeginOperationDelegate(this.OnBeginSetVideoAnalyticsConfiguration);
            }
            if ((this.onEndSetVideoAnalyticsConfigurationDelegate == null)) {
                this.onEndSetVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.EndOperationDelegate(this.OnEndSetVideoAnalyticsConfiguration);
            }
            if ((this.onSetVideoAnalyticsConfigurationCompletedDelegate == null)) {
                this.onSetVideoAnalyticsConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetVideoAnalyticsConfigurationCompleted);
            }
            // Queues the analytics update through ClientBase and returns immediately. The
            // completion arrives later through the event.
            base.InvokeAsync(this.onBeginSetVideoAnalyticsConfigurationDelegate, new object[] {
                        Configuration,
                        ForcePersistence}, this.onEndSetVideoAnalyticsConfigurationDelegate, this.onSetVideoAnalyticsConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void SetMetadataConfiguration(MetadataConfiguration Configuration, bool ForcePersistence) {
            // Blocking metadata configuration update. A successful return means the service
            // replied without a fault.
            base.Channel.SetMetadataConfiguration(Configuration, ForcePersistence);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetMetadataConfiguration(MetadataConfiguration Configuration, bool ForcePersistence, System.AsyncCallback callback, object asyncState) {
            // Non-blocking metadata update. Callback and asyncState are forwarded to the channel
            // as given.
            return base.Channel.BeginSetMetadataConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetMetadataConfiguration(System.IAsyncResult result) {
            // Finishes the metadata call begun with BeginSetMetadataConfiguration, and rethrows
            // any fault.
            base.Channel.EndSetMetadataConfiguration(result);
        }
        
        /// <summary>
        /// Index 0 is cast to MetadataConfiguration and index 1 is unboxed to bool, mirroring the
        /// array in SetMetadataConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetMetadataConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.MetadataConfiguration Configuration = ((OnvifServicesLatest.OnvifServiceReferencesLatest.MetadataConfiguration)(inValues[0]));
            bool ForcePersistence = ((bool)(inValues[1]));
            return this.BeginSetMetadataConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the metadata call. The null return signals that there are no results to pass to the
        /// completed handler.
        /// </summary>
        private object[] OnEndSetMetadataConfiguration(System.IAsyncResult result) {
            this.EndSetMetadataConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetMetadataConfigurationCompleted if anyone is listening, and otherwise discards
        /// the outcome.
        /// </summary>
        private void OnSetMetadataConfigurationCompleted(object state) {
            if ((this.SetMetadataConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs)(state));
                // Error, the cancelled flag and UserState are copied from ClientBase's args.
                this.SetMetadataConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetMetadataConfigurationAsync(MetadataConfiguration Configuration, bool ForcePersistence) {
            // Calls the full overload with a null user state.
            this.SetMetadataConfigurationAsync(Configuration, ForcePersistence, null);
        }
        
        /// <remarks/>
        public void SetMetadataConfigurationAsync(MetadataConfiguration Configuration, bool ForcePersistence, object userState) {
            // Lazily creates and caches the metadata operation's begin, end and completed
            // delegates.
            if ((this.onBeginSetMetadataConfigurationDelegate == null)) {
                this.onBeginSetMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.BeginOperationDelegate(this.OnBeginSetMetadataConfiguration);
            }
            if ((this.onEndSetMetadataConfigurationDelegate == null)) {
                this.onEndSetMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.EndOperationDelegate(this.OnEndSetMetadataConfiguration);
            }
            if ((this.onSetMetadataConfigurationCompletedDelegate == null)) {
                this.onSetMetadataConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetMetadataConfigurationCompleted);
            }
            // Hands the metadata update to InvokeAsync. The two-element array order must stay
            // aligned with OnBeginSetMetadataConfiguration.
            base.InvokeAsync(this.onBeginSetMetadataConfigurationDelegate, new object[] {
                        Configuration,
                        ForcePersistence}, this.onEndSetMetadataConfigurationDelegate, this.onSetMetadataConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void SetAudioOutputConfiguration(AudioOutputConfiguration Configuration, bool ForcePersistence) {
            // Synchronous audio output update, returning nothing and throwing on a service fault.
            base.Channel.SetAudioOutputConfiguration(Configuration, ForcePersistence);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioOutputConfiguration(AudioOutputConfiguration Configuration, bool ForcePersistence, System.AsyncCallback callback, object asyncState) {
            // Begins the audio output update asynchronously. Keep the returned IAsyncResult for
            // EndSetAudioOutputConfiguration.
            return base.Channel.BeginSetAudioOutputConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetAudioOutputConfiguration(System.IAsyncResult result) {
            // Completes the audio output call and raises any captured error.
            base.Channel.EndSetAudioOutputConfiguration(result);
        }
        
        /// <summary>
        /// Unpacks the audio output arguments. Index 0 is AudioOutputConfiguration and index 1 is
        /// the boxed flag.
        /// </summary>
        private System.IAsyncResult OnBeginSetAudioOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.AudioOutputConfiguration Configuration = ((OnvifServicesLatest.OnvifServiceReferencesLatest.AudioOutputConfiguration)(inValues[0]));
            bool ForcePersistence = ((bool)(inValues[1]));
            return this.BeginSetAudioOutputConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the audio output call and returns null, since there is nothing to pass on.
        /// </summary>
        private object[] OnEndSetAudioOutputConfiguration(System.IAsyncResult result) {
            this.EndSetAudioOutputConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Turns ClientBase's completion state into SetAudioOutputConfigurationCompleted when
        /// handlers exist.
        /// </summary>
        private void OnSetAudioOutputConfigurationCompleted(object state) {
            if ((this.SetAudioOutputConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs)(state));
                // No result is carried, so a handler relies on Error being null to know the update
                // succeeded.
                this.SetAudioOutputConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetAudioOutputConfigurationAsync(AudioOutputConfiguration Configuration, bool ForcePersistence) {
            // Forwards to the full overload with no user state.
            this.SetAudioOutputConfigurationAsync(Configuration, ForcePersistence, null);
        }
        
        /// <remarks/>
        public void SetAudioOutputConfigurationAsync(AudioOutputConfiguration Configuration, bool ForcePersistence, object userState) {
            // Per-instance lazy caching of the audio output operation's delegates.
            if ((this.onBeginSetAudioOutputConfigurationDelegate == null)) {
                this.onBeginSetAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.BeginOperationDelegate(this.OnBeginSetAudioOutputConfiguration);
            }
            if ((this.onEndSetAudioOutputConfigurationDelegate == null)) {
                this.onEndSetAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.EndOperationDelegate(this.OnEndSetAudioOutputConfiguration);
            }
            if ((this.onSetAudioOutputConfigurationCompletedDelegate == null)) {
                this.onSetAudioOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioOutputConfigurationCompleted);
            }
            // Starts the audio output update through InvokeAsync, with arguments in the order
            // OnBeginSetAudioOutputConfiguration reads them.
            base.InvokeAsync(this.onBeginSetAudioOutputConfigurationDelegate, new object[] {
                        Configuration,
                        ForcePersistence}, this.onEndSetAudioOutputConfigurationDelegate, this.onSetAudioOutputConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public void SetAudioDecoderConfiguration(AudioDecoderConfiguration Configuration, bool ForcePersistence) {
            // Blocking audio decoder update. The configuration and flag are passed unchanged, and
            // faults are thrown.
            base.Channel.SetAudioDecoderConfiguration(Configuration, ForcePersistence);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioDecoderConfiguration(AudioDecoderConfiguration Configuration, bool ForcePersistence, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of the audio decoder update. Pair it with
            // EndSetAudioDecoderConfiguration.
            return base.Channel.BeginSetAudioDecoderConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetAudioDecoderConfiguration(System.IAsyncResult result) {
            // Waits for and completes the audio decoder call, rethrowing any fault.
            base.Channel.EndSetAudioDecoderConfiguration(result);
        }
        
        /// <summary>
        /// Index 0 is cast to AudioDecoderConfiguration, the same type that
        /// GetCompatibleAudioDecoderConfigurations returns in its array.
        /// </summary>
        private System.IAsyncResult OnBeginSetAudioDecoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.AudioDecoderConfiguration Configuration = ((OnvifServicesLatest.OnvifServiceReferencesLatest.AudioDecoderConfiguration)(inValues[0]));
            // Unboxes the flag. The array from SetAudioDecoderConfigurationAsync always has a bool
            // here because its parameter is typed bool.
            bool ForcePersistence = ((bool)(inValues[1]));
            return this.BeginSetAudioDecoderConfiguration(Configuration, ForcePersistence, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the audio decoder call. With no output values, it returns null.
        /// </summary>
        private object[] OnEndSetAudioDecoderConfiguration(System.IAsyncResult result) {
            this.EndSetAudioDecoderConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetAudioDecoderConfigurationCompleted for the background audio decoder update,
        /// and only when handlers are attached.
        /// </summary>
        private void OnSetAudioDecoderConfigurationCompleted(object state) {
            if ((this.SetAudioDecoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.InvokeAsyncCompletedEventArgs)(state));
                // Passes error, cancellation and user state through, with no result property.
                this.SetAudioDecoderConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetAudioDecoderConfigurationAsync(AudioDecoderConfiguration Configuration, bool ForcePersistence) {
            // Supplies a null user state to the full overload.
            this.SetAudioDecoderConfigurationAsync(Configuration, ForcePersistence, null);
        }
        
        /// <remarks/>
        public void SetAudioDecoderConfigurationAsync(AudioDecoderConfiguration Configuration, bool ForcePersistence, object userState) {
            // Creates the audio decoder operation's delegates on first use and keeps them for
            // later calls.
            if ((this.onBeginSetAudioDecoderConfigurationDelegate == null)) {
                this.onBeginSetAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.BeginOperationDelegate(this.OnBeginSetAudioDecoderConfiguration);
            }
            if ((this.onEndSetAudioDecoderConfigurationDelegate == null)) {
                this.onEndSetAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Media>.EndOperationDelegate(this.OnEndSetAudioDecoderConfiguration);
            }
            if ((this.onSetAudioDecoderConfigurationCompletedDelegate == null)) {
                this.onSetAudioDecoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioDecoderConfigurationCompleted);
            }
            // Queues the audio decoder update with ClientBase. The order Configuration,
            // ForcePersistence matches the unpacking in OnBeginSetAudioDecoderConfiguration.
            base.InvokeAsync(this.onBeginSetAudioDecoderConfigurationDelegate, new object[] {
                        Configuration,
                        ForcePersistence}, this.onEndSetAudioDecoderConfigurationDelegate, this.onSetAudioDecoderConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.VideoSourceConfigurationOptions GetVideoSourceConfigurationOptions(string ConfigurationToken, string ProfileToken) {
            // Blocking query that sends ConfigurationToken then ProfileToken to the channel in
            // that order and returns the options object from the reply unchanged.
            return base.Channel.GetVideoSourceConfigurationOptions(ConfigurationToken, ProfileToken);
        }
    }
}
