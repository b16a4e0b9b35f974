/*
 * Asks a device, for one profile token, which video encoder, video source, audio encoder, audio
 * source, video analytics, metadata and audio output configurations are compatible with that
 * profile. Each query comes in three forms that build on each other. The synchronous call and the
 * Begin/End pair wrap the token in a request message, send it through the explicit Media interface
 * member to the WCF channel, and return the response's Configurations array. The event-based Async
 * call gives ClientBase.InvokeAsync three delegates, cached per query in fields on first use,
 * which call Begin, then End, then raise the query's Completed event. Every Begin must be paired
 * with an End on the same IAsyncResult; the Async form does this pairing itself.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    using System;
    using System.ComponentModel;
    
    
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {
        
        /// <summary>
        /// Event-based form of the video encoder query. The token becomes element 0 of the object
        /// array that InvokeAsync later passes to the begin delegate. userState comes back
        /// unchanged as UserState in the completed event arguments, so a caller running several
        /// queries at once can tell their completions apart.
        /// </summary>
        public void GetCompatibleVideoEncoderConfigurationsAsync(string ProfileToken, object userState) {
            // Each of the three delegates is built only on the first Async call on this client and
            // reused afterwards. They bind to this instance's begin, end and completed handlers
            // for the video encoder query.
            if ((this.onBeginGetCompatibleVideoEncoderConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleVideoEncoderConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleVideoEncoderConfigurations);
            }
            if ((this.onEndGetCompatibleVideoEncoderConfigurationsDelegate == null)) {
                this.onEndGetCompatibleVideoEncoderConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleVideoEncoderConfigurations);
            }
            // The completed callback is a SendOrPostCallback because InvokeAsync posts it through
            // the synchronization context captured when the call starts. The Completed event is
            // therefore raised in that context, for example a UI thread, and not on the thread
            // that finished the I/O.
            if ((this.onGetCompatibleVideoEncoderConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleVideoEncoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleVideoEncoderConfigurationsCompleted);
            }
            // InvokeAsync returns at once: the begin delegate starts the call and the end delegate
            // runs when it finishes. An exception thrown by the end step is caught and handed to
            // the completed callback as the Error of the event arguments; it is not thrown to this
            // caller.
            base.InvokeAsync(this.onBeginGetCompatibleVideoEncoderConfigurationsDelegate, new object[] {
                        ProfileToken}, this.onEndGetCompatibleVideoEncoderConfigurationsDelegate, this.onGetCompatibleVideoEncoderConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Media member and the only point where the video source request reaches the WCF
        /// channel. The public overloads reach it by casting this client to Media.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleVideoSourceConfigurationsResponse Media.GetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request) {
            return base.Channel.GetCompatibleVideoSourceConfigurations(request);
        }
        
        /// <summary>
        /// Synchronous form that blocks until the device answers. For example,
        /// GetCompatibleVideoSourceConfigurations("profile_1") sends a request whose ProfileToken
        /// is "profile_1" and returns the Configurations array deserialized from the response.
        /// </summary>
        public VideoSourceConfiguration[] GetCompatibleVideoSourceConfigurations(string ProfileToken) {
            GetCompatibleVideoSourceConfigurationsRequest inValue = new GetCompatibleVideoSourceConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            // The cast to Media is required. The request-taking overload is an explicit interface
            // implementation, so it cannot be called by name on this, and no public overload takes
            // the request type.
            GetCompatibleVideoSourceConfigurationsResponse retVal = ((Media)(this)).GetCompatibleVideoSourceConfigurations(inValue);
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Starts the video source call on the channel without waiting. The returned IAsyncResult
        /// must later be passed to EndGetCompatibleVideoSourceConfigurations on this same client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult Media.BeginGetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleVideoSourceConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request as the synchronous call and passes callback and asyncState
        /// through untouched, so the callback sees asyncState as the AsyncState of the result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleVideoSourceConfigurations(string ProfileToken, System.AsyncCallback callback, object asyncState) {
            GetCompatibleVideoSourceConfigurationsRequest inValue = new GetCompatibleVideoSourceConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            return ((Media)(this)).BeginGetCompatibleVideoSourceConfigurations(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the response message for an IAsyncResult from the matching Begin call. A fault
        /// or channel error for the call is thrown here rather than from Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleVideoSourceConfigurationsResponse Media.EndGetCompatibleVideoSourceConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleVideoSourceConfigurations(result);
        }
        
        /// <summary>
        /// Unwraps the Configurations array, so callers of the Begin/End pair get the same result
        /// type as the synchronous call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public VideoSourceConfiguration[] EndGetCompatibleVideoSourceConfigurations(System.IAsyncResult result) {
            GetCompatibleVideoSourceConfigurationsResponse retVal = ((Media)(this)).EndGetCompatibleVideoSourceConfigurations(result);
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Begin delegate for InvokeAsync. Its object array is the one built in
        /// GetCompatibleVideoSourceConfigurationsAsync, so index 0 always holds the profile token.
        /// A null token passes through the cast as null.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleVideoSourceConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ProfileToken = ((string)(inValues[0]));
            return this.BeginGetCompatibleVideoSourceConfigurations(ProfileToken, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate. It wraps the array in a one-element object array, which InvokeAsync hands
        /// on as the Results of the completed event arguments.
        /// </summary>
        private object[] OnEndGetCompatibleVideoSourceConfigurations(System.IAsyncResult result) {
            VideoSourceConfiguration[] retVal = this.EndGetCompatibleVideoSourceConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the posted callback. If nobody subscribed to
        /// GetCompatibleVideoSourceConfigurationsCompleted, the result, error or cancellation of
        /// this call is dropped without notice.
        /// </summary>
        private void OnGetCompatibleVideoSourceConfigurationsCompleted(object state) {
            if ((this.GetCompatibleVideoSourceConfigurationsCompleted != null)) {
                // state is the InvokeAsyncCompletedEventArgs that ClientBase built for this call.
                // If the end step threw, Error is set and the end delegate produced no result, so
                // handlers should check Error before reading the configurations.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleVideoSourceConfigurationsCompleted(this, new GetCompatibleVideoSourceConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without user state; the completed event reports a null UserState.
        /// </summary>
        public void GetCompatibleVideoSourceConfigurationsAsync(string ProfileToken) {
            this.GetCompatibleVideoSourceConfigurationsAsync(ProfileToken, null);
        }

        /// <summary>
        /// Same pattern as the video encoder Async call: delegates cached on first use, then one
        /// InvokeAsync with the token as the only input value.
        /// </summary>
        public void GetCompatibleVideoSourceConfigurationsAsync(string ProfileToken, object userState) {
            if ((this.onBeginGetCompatibleVideoSourceConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleVideoSourceConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleVideoSourceConfigurations);
            }
            if ((this.onEndGetCompatibleVideoSourceConfigurationsDelegate == null)) {
                this.onEndGetCompatibleVideoSourceConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleVideoSourceConfigurations);
            }
            if ((this.onGetCompatibleVideoSourceConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleVideoSourceConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleVideoSourceConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCompatibleVideoSourceConfigurationsDelegate, new object[] {
                        ProfileToken}, this.onEndGetCompatibleVideoSourceConfigurationsDelegate, this.onGetCompatibleVideoSourceConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Media member that forwards the audio encoder request unchanged to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleAudioEncoderConfigurationsResponse Media.GetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request) {
            return base.Channel.GetCompatibleAudioEncoderConfigurations(request);
        }
        
        /// <summary>
        /// Synchronous audio encoder query for one profile token; the calling thread waits for the
        /// reply.
        /// </summary>
        public AudioEncoderConfiguration[] GetCompatibleAudioEncoderConfigurations(string ProfileToken) {
            GetCompatibleAudioEncoderConfigurationsRequest inValue = new GetCompatibleAudioEncoderConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            // Going through the explicit Media member means the synchronous form and the Begin/End
            // forms all reach base.Channel the same way.
            GetCompatibleAudioEncoderConfigurationsResponse retVal = ((Media)(this)).GetCompatibleAudioEncoderConfigurations(inValue);
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Begin half of the audio encoder call, issued directly on the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult Media.BeginGetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleAudioEncoderConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the token exactly as the synchronous form does, so the synchronous and
        /// asynchronous paths send identical request messages.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleAudioEncoderConfigurations(string ProfileToken, System.AsyncCallback callback, object asyncState) {
            GetCompatibleAudioEncoderConfigurationsRequest inValue = new GetCompatibleAudioEncoderConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            return ((Media)(this)).BeginGetCompatibleAudioEncoderConfigurations(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by the matching Begin call on this client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleAudioEncoderConfigurationsResponse Media.EndGetCompatibleAudioEncoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleAudioEncoderConfigurations(result);
        }
        
        /// <summary>
        /// Returns the response's Configurations array, the same value the synchronous form
        /// returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public AudioEncoderConfiguration[] EndGetCompatibleAudioEncoderConfigurations(System.IAsyncResult result) {
            GetCompatibleAudioEncoderConfigurationsResponse retVal = ((Media)(this)).EndGetCompatibleAudioEncoderConfigurations(result);
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Turns InvokeAsync's untyped input array back into a typed begin call. The array's length
        /// and order are fixed by the Async method below: one element, the token.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleAudioEncoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ProfileToken = ((string)(inValues[0]));
            return this.BeginGetCompatibleAudioEncoderConfigurations(ProfileToken, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the typed result into the object-array shape that InvokeAsync expects from an end
        /// delegate.
        /// </summary>
        private object[] OnEndGetCompatibleAudioEncoderConfigurations(System.IAsyncResult result) {
            AudioEncoderConfiguration[] retVal = this.EndGetCompatibleAudioEncoderConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Copies Results, Error, Cancelled and UserState into the audio encoder event arguments,
        /// so a handler sees the outcome of the call it started with that userState.
        /// </summary>
        private void OnGetCompatibleAudioEncoderConfigurationsCompleted(object state) {
            if ((this.GetCompatibleAudioEncoderConfigurationsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleAudioEncoderConfigurationsCompleted(this, new GetCompatibleAudioEncoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState. Completions can only be told apart by UserState, so this suits
        /// the case where one audio encoder query is in flight at a time.
        /// </summary>
        public void GetCompatibleAudioEncoderConfigurationsAsync(string ProfileToken) {
            this.GetCompatibleAudioEncoderConfigurationsAsync(ProfileToken, null);
        }

        /// <summary>
        /// The fields are checked one by one: a delegate created on an earlier call is kept, and
        /// only missing ones are created.
        /// </summary>
        public void GetCompatibleAudioEncoderConfigurationsAsync(string ProfileToken, object userState) {
            if ((this.onBeginGetCompatibleAudioEncoderConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleAudioEncoderConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleAudioEncoderConfigurations);
            }
            if ((this.onEndGetCompatibleAudioEncoderConfigurationsDelegate == null)) {
                this.onEndGetCompatibleAudioEncoderConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleAudioEncoderConfigurations);
            }
            if ((this.onGetCompatibleAudioEncoderConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleAudioEncoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleAudioEncoderConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCompatibleAudioEncoderConfigurationsDelegate, new object[] {
                        ProfileToken}, this.onEndGetCompatibleAudioEncoderConfigurationsDelegate, this.onGetCompatibleAudioEncoderConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Media member; hands the audio source request to the channel as is.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleAudioSourceConfigurationsResponse Media.GetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request) {
            return base.Channel.GetCompatibleAudioSourceConfigurations(request);
        }
        
        /// <summary>
        /// Synchronous audio source query. For example,
        /// GetCompatibleAudioSourceConfigurations("profile_1") sets ProfileToken to "profile_1",
        /// sends the request, and returns the AudioSourceConfiguration array read from the
        /// response.
        /// </summary>
        public AudioSourceConfiguration[] GetCompatibleAudioSourceConfigurations(string ProfileToken) {
            GetCompatibleAudioSourceConfigurationsRequest inValue = new GetCompatibleAudioSourceConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            GetCompatibleAudioSourceConfigurationsResponse retVal = ((Media)(this)).GetCompatibleAudioSourceConfigurations(inValue);
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Starts the audio source call on the channel and returns without waiting for the device.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult Media.BeginGetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleAudioSourceConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public begin form. Its IAsyncResult must be finished with
        /// EndGetCompatibleAudioSourceConfigurations.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleAudioSourceConfigurations(string ProfileToken, System.AsyncCallback callback, object asyncState) {
            GetCompatibleAudioSourceConfigurationsRequest inValue = new GetCompatibleAudioSourceConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            return ((Media)(this)).BeginGetCompatibleAudioSourceConfigurations(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for, or collects, the audio source response for a result from the matching Begin
        /// call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleAudioSourceConfigurationsResponse Media.EndGetCompatibleAudioSourceConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleAudioSourceConfigurations(result);
        }
        
        /// <summary>
        /// Unwraps Configurations from the response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public AudioSourceConfiguration[] EndGetCompatibleAudioSourceConfigurations(System.IAsyncResult result) {
            GetCompatibleAudioSourceConfigurationsResponse retVal = ((Media)(this)).EndGetCompatibleAudioSourceConfigurations(result);
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Trace of an Async call: GetCompatibleAudioSourceConfigurationsAsync("profile_1", 7)
        /// gives inValues = { "profile_1" }. This method reads "profile_1" and starts the channel
        /// call with InvokeAsync's own callback and state.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleAudioSourceConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ProfileToken = ((string)(inValues[0]));
            return this.BeginGetCompatibleAudioSourceConfigurations(ProfileToken, callback, asyncState);
        }
        
        /// <summary>
        /// Continuing that trace, the array returned by End becomes element 0 of the returned
        /// object array.
        /// </summary>
        private object[] OnEndGetCompatibleAudioSourceConfigurations(System.IAsyncResult result) {
            AudioSourceConfiguration[] retVal = this.EndGetCompatibleAudioSourceConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Ending the trace, the event is raised with that one-element Results array and UserState
        /// 7. Handlers attached after the call started still receive it, because the subscription
        /// is checked only at this point.
        /// </summary>
        private void OnGetCompatibleAudioSourceConfigurationsCompleted(object state) {
            if ((this.GetCompatibleAudioSourceConfigurationsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleAudioSourceConfigurationsCompleted(this, new GetCompatibleAudioSourceConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Single-argument overload; forwards with a null user state.
        /// </summary>
        public void GetCompatibleAudioSourceConfigurationsAsync(string ProfileToken) {
            this.GetCompatibleAudioSourceConfigurationsAsync(ProfileToken, null);
        }
        
        /// <summary>
        /// Caches the audio source delegates on first use, then starts one asynchronous call with
        /// the token as its only input value.
        /// </summary>
        public void GetCompatibleAudioSourceConfigurationsAsync(string ProfileToken, object userState) {
            if ((this.onBeginGetCompatibleAudioSourceConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleAudioSourceConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleAudioSourceConfigurations);
            }
            if ((this.onEndGetCompatibleAudioSourceConfigurationsDelegate == null)) {
                this.onEndGetCompatibleAudioSourceConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleAudioSourceConfigurations);
            }
            if ((this.onGetCompatibleAudioSourceConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleAudioSourceConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleAudioSourceConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCompatibleAudioSourceConfigurationsDelegate, new object[] {
                        ProfileToken}, this.onEndGetCompatibleAudioSourceConfigurationsDelegate, this.onGetCompatibleAudioSourceConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Media member that sends the video analytics request over the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleVideoAnalyticsConfigurationsResponse Media.GetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request) {
            return base.Channel.GetCompatibleVideoAnalyticsConfigurations(request);
        }
        
        /// <summary>
        /// Synchronous video analytics query; returns the Configurations of the device's response
        /// for the given profile token.
        /// </summary>
        public VideoAnalyticsConfiguration[] GetCompatibleVideoAnalyticsConfigurations(string ProfileToken) {
            GetCompatibleVideoAnalyticsConfigurationsRequest inValue = new GetCompatibleVideoAnalyticsConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            // Cast needed to reach the explicit interface member above.
            GetCompatibleVideoAnalyticsConfigurationsResponse retVal = ((Media)(this)).GetCompatibleVideoAnalyticsConfigurations(inValue);
            return retVal.Configurations;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult Media.BeginGetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleVideoAnalyticsConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the token into a request and starts the video analytics call. The IAsyncResult
        /// goes to EndGetCompatibleVideoAnalyticsConfigurations.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleVideoAnalyticsConfigurations(string ProfileToken, System.AsyncCallback callback, object asyncState) {
            GetCompatibleVideoAnalyticsConfigurationsRequest inValue = new GetCompatibleVideoAnalyticsConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            return ((Media)(this)).BeginGetCompatibleVideoAnalyticsConfigurations(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleVideoAnalyticsConfigurationsResponse Media.EndGetCompatibleVideoAnalyticsConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleVideoAnalyticsConfigurations(result);
        }
        
        /// <summary>
        /// Returns the VideoAnalyticsConfiguration array from the response, matching the
        /// synchronous result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public VideoAnalyticsConfiguration[] EndGetCompatibleVideoAnalyticsConfigurations(System.IAsyncResult result) {
            GetCompatibleVideoAnalyticsConfigurationsResponse retVal = ((Media)(this)).EndGetCompatibleVideoAnalyticsConfigurations(result);
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Unpacks the single token that GetCompatibleVideoAnalyticsConfigurationsAsync put into
        /// the input array.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleVideoAnalyticsConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ProfileToken = ((string)(inValues[0]));
            return this.BeginGetCompatibleVideoAnalyticsConfigurations(ProfileToken, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the result for InvokeAsync, which forwards it as the event's Results.
        /// </summary>
        private object[] OnEndGetCompatibleVideoAnalyticsConfigurations(System.IAsyncResult result) {
            VideoAnalyticsConfiguration[] retVal = this.EndGetCompatibleVideoAnalyticsConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCompatibleVideoAnalyticsConfigurationsCompleted only when a handler is
        /// attached; otherwise the outcome is discarded.
        /// </summary>
        private void OnGetCompatibleVideoAnalyticsConfigurationsCompleted(object state) {
            if ((this.GetCompatibleVideoAnalyticsConfigurationsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleVideoAnalyticsConfigurationsCompleted(this, new GetCompatibleVideoAnalyticsConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCompatibleVideoAnalyticsConfigurationsAsync(string ProfileToken) {
            this.GetCompatibleVideoAnalyticsConfigurationsAsync(ProfileToken, null);
        }

        /// <summary>
        /// Event-based video analytics query; it follows the same cached-delegate pattern as the
        /// other queries in this class.
        /// </summary>
        public void GetCompatibleVideoAnalyticsConfigurationsAsync(string ProfileToken, object userState) {
            if ((this.onBeginGetCompatibleVideoAnalyticsConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleVideoAnalyticsConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleVideoAnalyticsConfigurations);
            }
            if ((this.onEndGetCompatibleVideoAnalyticsConfigurationsDelegate == null)) {
                this.onEndGetCompatibleVideoAnalyticsConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleVideoAnalyticsConfigurations);
            }
            if ((this.onGetCompatibleVideoAnalyticsConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleVideoAnalyticsConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleVideoAnalyticsConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCompatibleVideoAnalyticsConfigurationsDelegate, new object[] {
                        ProfileToken}, this.onEndGetCompatibleVideoAnalyticsConfigurationsDelegate, this.onGetCompatibleVideoAnalyticsConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Media member forwarding the metadata request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleMetadataConfigurationsResponse Media.GetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request) {
            return base.Channel.GetCompatibleMetadataConfigurations(request);
        }
        
        /// <summary>
        /// Synchronous metadata query returning the MetadataConfiguration array from the response.
        /// </summary>
        public MetadataConfiguration[] GetCompatibleMetadataConfigurations(string ProfileToken) {
            GetCompatibleMetadataConfigurationsRequest inValue = new GetCompatibleMetadataConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            GetCompatibleMetadataConfigurationsResponse retVal = ((Media)(this)).GetCompatibleMetadataConfigurations(inValue);
            return retVal.Configurations;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult Media.BeginGetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleMetadataConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Starts the metadata call and returns at once. The caller must finish it with
        /// EndGetCompatibleMetadataConfigurations.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleMetadataConfigurations(string ProfileToken, System.AsyncCallback callback, object asyncState) {
            GetCompatibleMetadataConfigurationsRequest inValue = new GetCompatibleMetadataConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            return ((Media)(this)).BeginGetCompatibleMetadataConfigurations(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleMetadataConfigurationsResponse Media.EndGetCompatibleMetadataConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleMetadataConfigurations(result);
        }
        
        /// <summary>
        /// Collects the metadata response and unwraps its Configurations.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public MetadataConfiguration[] EndGetCompatibleMetadataConfigurations(System.IAsyncResult result) {
            GetCompatibleMetadataConfigurationsResponse retVal = ((Media)(this)).EndGetCompatibleMetadataConfigurations(result);
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Reads the token from index 0 of the array built by the Async method.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleMetadataConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ProfileToken = ((string)(inValues[0]));
            return this.BeginGetCompatibleMetadataConfigurations(ProfileToken, callback, asyncState);
        }
        
        private object[] OnEndGetCompatibleMetadataConfigurations(System.IAsyncResult result) {
            MetadataConfiguration[] retVal = this.EndGetCompatibleMetadataConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the metadata outcome, including any Error or cancellation, to subscribers of
        /// GetCompatibleMetadataConfigurationsCompleted.
        /// </summary>
        private void OnGetCompatibleMetadataConfigurationsCompleted(object state) {
            if ((this.GetCompatibleMetadataConfigurationsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleMetadataConfigurationsCompleted(this, new GetCompatibleMetadataConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCompatibleMetadataConfigurationsAsync(string ProfileToken) {
            this.GetCompatibleMetadataConfigurationsAsync(ProfileToken, null);
        }

        /// <summary>
        /// Event-based metadata query. userState is returned as UserState in the completed event.
        /// </summary>
        public void GetCompatibleMetadataConfigurationsAsync(string ProfileToken, object userState) {
            if ((this.onBeginGetCompatibleMetadataConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleMetadataConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleMetadataConfigurations);
            }
            if ((this.onEndGetCompatibleMetadataConfigurationsDelegate == null)) {
                this.onEndGetCompatibleMetadataConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleMetadataConfigurations);
            }
            if ((this.onGetCompatibleMetadataConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleMetadataConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleMetadataConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCompatibleMetadataConfigurationsDelegate, new object[] {
                        ProfileToken}, this.onEndGetCompatibleMetadataConfigurationsDelegate, this.onGetCompatibleMetadataConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Media member forwarding the audio output request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleAudioOutputConfigurationsResponse Media.GetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request) {
            return base.Channel.GetCompatibleAudioOutputConfigurations(request);
        }
        
        /// <summary>
        /// Synchronous audio output query; the token is the only input and Configurations the only
        /// value returned.
        /// </summary>
        public AudioOutputConfiguration[] GetCompatibleAudioOutputConfigurations(string ProfileToken) {
            GetCompatibleAudioOutputConfigurationsRequest inValue = new GetCompatibleAudioOutputConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            GetCompatibleAudioOutputConfigurationsResponse retVal = ((Media)(this)).GetCompatibleAudioOutputConfigurations(inValue);
            return retVal.Configurations;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult Media.BeginGetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleAudioOutputConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form of the audio output query. It builds the same request as the synchronous
        /// call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleAudioOutputConfigurations(string ProfileToken, System.AsyncCallback callback, object asyncState) {
            GetCompatibleAudioOutputConfigurationsRequest inValue = new GetCompatibleAudioOutputConfigurationsRequest();
            inValue.ProfileToken = ProfileToken;
            return ((Media)(this)).BeginGetCompatibleAudioOutputConfigurations(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetCompatibleAudioOutputConfigurationsResponse Media.EndGetCompatibleAudioOutputConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleAudioOutputConfigurations(result);
        }
        
        /// <summary>
        /// Unwraps the AudioOutputConfiguration array from the response produced by the matching
        /// Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public AudioOutputConfiguration[] EndGetCompatibleAudioOutputConfigurations(System.IAsyncResult result) {
            GetCompatibleAudioOutputConfigurationsResponse retVal = ((Media)(this)).EndGetCompatibleAudioOutputConfigurations(result);
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Begin delegate for InvokeAsync; the token is always at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleAudioOutputConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ProfileToken = ((string)(inValues[0]));
            return this.BeginGetCompatibleAudioOutputConfigurations(ProfileToken, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate; places the result as the only element of the object array.
        /// </summary>
        private object[] OnEndGetCompatibleAudioOutputConfigurations(System.IAsyncResult result) {
            AudioOutputConfiguration[] retVal = this.EndGetCompatibleAudioOutputConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds the audio output event arguments from the generic ones and raises the event when
        /// it has subscribers.
        /// </summary>
        private void OnGetCompatibleAudioOutputConfigurationsCompleted(object state) {
            if ((this.GetCompatibleAudioOutputConfigurationsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleAudioOutputConfigurationsCompleted(this, new GetCompatibleAudioOutputConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCompatibleAudioOutputConfigurationsAsync(string ProfileToken) {
            this.GetCompatibleAudioOutputConfigurationsAsync(ProfileToken, null);
        }
        
        /// <summary>
        /// Last of the event-based queries. As in the others, the delegates are created once per
        /// client, and all completions are raised through the posted callback.
        /// </summary>
        public void GetCompatibleAudioOutputConfigurationsAsync(string ProfileToken, object userState) {
            if ((this.onBeginGetCompatibleAudioOutputConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleAudioOutputConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleAudioOutputConfigurations);
            }
            if ((this.onEndGetCompatibleAudioOutputConfigurationsDelegate == null)) {
                this.onEndGetCompatibleAudioOutputConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleAudioOutputConfigurations);
            }
            if ((this.onGetCompatibleAudioOutputConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleAudioOutputConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleAudioOutputConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCompatibleAudioOutputConfigurationsDelegate, new object[] {
                        ProfileToken}, this.onEndGetCompatibleAudioOutputConfigurationsDelegate, this.onGetCompatibleAudioOutputConfigurationsCompletedDelegate, userState);
        }
    }
}
