/*
 * Calls a set of media configuration operations through a WCF ClientBase<Media> proxy, offering up
 * to three calling styles per operation: a blocking call, a Begin/End pair and an event-based
 * Async method. The blocking and Begin/End members pass straight to base.Channel. Where the
 * contract uses wrapped request or response messages, public overloads build the request from a
 * token and return the Configurations array from the reply. Each Async method lazily creates three
 * cached delegates and hands them to ClientBase.InvokeAsync. InvokeAsync runs the OnBegin
 * unpacker, then the OnEnd packer, then posts the OnCompleted handler that raises the public
 * Completed event. The inValues and Results object arrays are the only link between those steps,
 * so their element order must agree.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {
        /// <summary>
        /// Explicit implementation of the contract's End method. It returns the whole
        /// GetAudioDecoderConfigurationsResponse message, so it can only be reached through a
        /// Media-typed reference. That leaves the public name free for the unwrapping overload
        /// below.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAudioDecoderConfigurationsResponse Media.EndGetAudioDecoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetAudioDecoderConfigurations(result);
        }

        /// <summary>
        /// Public counterpart that gives callers the bare array. As the Begin/End pattern requires,
        /// it must be passed the IAsyncResult returned by the matching Begin call, and it is called
        /// once per Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioDecoderConfiguration[] EndGetAudioDecoderConfigurations(System.IAsyncResult result) {
            // The cast to Media is what selects the explicit implementation above. Written as
            // this.EndGetAudioDecoderConfigurations(result), the call would bind to this same
            // public method and recurse until the stack overflows.
            GetAudioDecoderConfigurationsResponse retVal = ((Media)(this)).EndGetAudioDecoderConfigurations(result);
            // Hands back the response's array reference as it is, so whatever list the service
            // sent, empty included, reaches the caller without a copy.
            return retVal.Configurations;
        }
        
        /// <summary>
        /// Begin step given to InvokeAsync. The operation takes no input, so inValues, which the
        /// Async method below passes as null, is never read. Only the callback and state that
        /// InvokeAsync supplies are forwarded.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioDecoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAudioDecoderConfigurations(callback, asyncState);
        }
        
        /// <summary>
        /// End step given to InvokeAsync. It finishes the call through the unwrapping End method
        /// and packs the single array into a one-element object[], which InvokeAsync later exposes
        /// as e.Results.
        /// </summary>
        private object[] OnEndGetAudioDecoderConfigurations(System.IAsyncResult result) {
            AudioDecoderConfiguration[] retVal = this.EndGetAudioDecoderConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioDecoderConfigurationsCompleted(object state) {
            // Runs as the SendOrPostCallback that InvokeAsync posts once the call ends. With no
            // subscribers, the outcome, including any error, is simply dropped.
            if ((this.GetAudioDecoderConfigurationsCompleted != null)) {
                // state is the InvokeAsyncCompletedEventArgs that ClientBase builds. It carries
                // the object[] from the End step, plus the error, the cancel flag and the caller's
                // userState.
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Re-wraps the general arguments in the operation-specific event args type before
                // raising the event, with this client as the sender.
                this.GetAudioDecoderConfigurationsCompleted(this, new GetAudioDecoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with no user state; completion handlers will see a null UserState.
        /// </summary>
        public void GetAudioDecoderConfigurationsAsync() {
            this.GetAudioDecoderConfigurationsAsync(null);
        }
        
        /// <summary>
        /// userState comes back unchanged as e.UserState in the Completed event. This lets a caller
        /// match results to requests when several calls are in flight on one client.
        /// </summary>
        public void GetAudioDecoderConfigurationsAsync(object userState) {
            // The three delegates are built on the first call and kept in fields, so later calls
            // on this client reuse the same instances instead of allocating new ones.
            if ((this.onBeginGetAudioDecoderConfigurationsDelegate == null)) {
                this.onBeginGetAudioDecoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioDecoderConfigurations);
            }
            if ((this.onEndGetAudioDecoderConfigurationsDelegate == null)) {
                this.onEndGetAudioDecoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioDecoderConfigurations);
            }
            if ((this.onGetAudioDecoderConfigurationsCompletedDelegate == null)) {
                this.onGetAudioDecoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioDecoderConfigurationsCompleted);
            }
            // InvokeAsync drives the whole sequence: it calls the Begin delegate, invokes the End
            // delegate when the channel completes, then posts the completion delegate to the
            // context it captured. inValues is null because this operation has nothing to pass.
            base.InvokeAsync(this.onBeginGetAudioDecoderConfigurationsDelegate, null, this.onEndGetAudioDecoderConfigurationsDelegate, this.onGetAudioDecoderConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call: the calling thread waits for the reply to a request naming one video
        /// source configuration by its token. Service faults and communication errors surface as
        /// exceptions thrown from here.
        /// </summary>
        public VideoSourceConfiguration GetVideoSourceConfiguration(string ConfigurationToken) {
            return base.Channel.GetVideoSourceConfiguration(ConfigurationToken);
        }

        /// <summary>
        /// Begin half of the asynchronous pattern. The callback runs when the reply arrives, and
        /// asyncState is handed back as the AsyncState of the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoSourceConfiguration(string ConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSourceConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End half. It must be given the IAsyncResult from BeginGetVideoSourceConfiguration, and
        /// it either returns the configuration or throws the error the call ended with.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoSourceConfiguration EndGetVideoSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSourceConfiguration(result);
        }
        
        /// <summary>
        /// Unpacks the token from the one-element array that GetVideoSourceConfigurationAsync
        /// builds, so index 0 must stay in step with that array's layout. A null token passes
        /// through the cast unchanged and is sent as null.
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ConfigurationToken = ((string)(inValues[0]));
            return ((Media)(this)).BeginGetVideoSourceConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the single result as element 0 of what becomes e.Results for the completion
        /// handler.
        /// </summary>
        private object[] OnEndGetVideoSourceConfiguration(System.IAsyncResult result) {
            VideoSourceConfiguration retVal = ((Media)(this)).EndGetVideoSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetVideoSourceConfigurationCompleted only if someone has subscribed. The handler
        /// reads the result, an error or the cancel flag from the event args.
        /// </summary>
        private void OnGetVideoSourceConfigurationCompleted(object state) {
            if ((this.GetVideoSourceConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // The event args type here is GetVideoSourceConfigurationCompletedEventArgs1, so
                // handlers for this event must be written against that name.
                this.GetVideoSourceConfigurationCompleted(this, new GetVideoSourceConfigurationCompletedEventArgs1(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoSourceConfigurationAsync(string ConfigurationToken) {
            this.GetVideoSourceConfigurationAsync(ConfigurationToken, null);
        }
        
        /// <summary>
        /// For example, GetVideoSourceConfigurationAsync("tok1", 7) builds inValues = { "tok1" }.
        /// The Begin step reads inValues[0] back as "tok1", and the Completed event later reports
        /// UserState 7.
        /// </summary>
        public void GetVideoSourceConfigurationAsync(string ConfigurationToken, object userState) {
            // Each field is checked on its own, so a delegate already stored is kept while a
            // missing one is created.
            if ((this.onBeginGetVideoSourceConfigurationDelegate == null)) {
                this.onBeginGetVideoSourceConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoSourceConfiguration);
            }
            if ((this.onEndGetVideoSourceConfigurationDelegate == null)) {
                this.onEndGetVideoSourceConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoSourceConfiguration);
            }
            if ((this.onGetVideoSourceConfigurationCompletedDelegate == null)) {
                this.onGetVideoSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoSourceConfigurationCompleted);
            }
            // The token is the only element of inValues, and OnBeginGetVideoSourceConfiguration
            // depends on it sitting at index 0.
            base.InvokeAsync(this.onBeginGetVideoSourceConfigurationDelegate, new object[] {
                        ConfigurationToken}, this.onEndGetVideoSourceConfigurationDelegate, this.onGetVideoSourceConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Fetches one video encoder configuration by token, blocking until the reply arrives or
        /// the channel throws.
        /// </summary>
        public VideoEncoderConfiguration GetVideoEncoderConfiguration(string ConfigurationToken) {
            return base.Channel.GetVideoEncoderConfiguration(ConfigurationToken);
        }

        /// <summary>
        /// Begin half: each call should be paired with exactly one EndGetVideoEncoderConfiguration
        /// on the IAsyncResult it returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoEncoderConfiguration(string ConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoEncoderConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the VideoEncoderConfiguration object itself, because this operation's contract
        /// method already yields the bare type rather than a response wrapper.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoEncoderConfiguration EndGetVideoEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoEncoderConfiguration(result);
        }
        
        /// <summary>
        /// Begin step for InvokeAsync. It reads back the token that InvokeAsync passes from the
        /// array built in GetVideoEncoderConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ConfigurationToken = ((string)(inValues[0]));
            return ((Media)(this)).BeginGetVideoEncoderConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End step. It wraps the configuration so InvokeAsync can carry it as e.Results, and
        /// InvokeAsync reports an exception thrown here through e.Error rather than letting it
        /// escape.
        /// </summary>
        private object[] OnEndGetVideoEncoderConfiguration(System.IAsyncResult result) {
            VideoEncoderConfiguration retVal = ((Media)(this)).EndGetVideoEncoderConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// With no subscribers nothing happens, so a caller that starts
        /// GetVideoEncoderConfigurationAsync must attach to the Completed event first to see the
        /// result.
        /// </summary>
        private void OnGetVideoEncoderConfigurationCompleted(object state) {
            if ((this.GetVideoEncoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoEncoderConfigurationCompleted(this, new GetVideoEncoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the event-based call with a null user state.
        /// </summary>
        public void GetVideoEncoderConfigurationAsync(string ConfigurationToken) {
            this.GetVideoEncoderConfigurationAsync(ConfigurationToken, null);
        }
        
        /// <summary>
        /// Same three-delegate setup as the other Async methods. The delegates point at this
        /// operation's own private steps, so each operation keeps its own trio of fields.
        /// </summary>
        public void GetVideoEncoderConfigurationAsync(string ConfigurationToken, object userState) {
            if ((this.onBeginGetVideoEncoderConfigurationDelegate == null)) {
                this.onBeginGetVideoEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoEncoderConfiguration);
            }
            if ((this.onEndGetVideoEncoderConfigurationDelegate == null)) {
                this.onEndGetVideoEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoEncoderConfiguration);
            }
            if ((this.onGetVideoEncoderConfigurationCompletedDelegate == null)) {
                this.onGetVideoEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoEncoderConfigurationCompleted);
            }
            // Passes the token inside a new one-element array. The later Begin step recovers it by
            // position, not by name.
            base.InvokeAsync(this.onBeginGetVideoEncoderConfigurationDelegate, new object[] {
                        ConfigurationToken}, this.onEndGetVideoEncoderConfigurationDelegate, this.onGetVideoEncoderConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for one audio source configuration identified by ConfigurationToken;
        /// the caller's thread is held until the reply or an exception.
        /// </summary>
        public AudioSourceConfiguration GetAudioSourceConfiguration(string ConfigurationToken) {
            return base.Channel.GetAudioSourceConfiguration(ConfigurationToken);
        }

        /// <summary>
        /// Begin half for the audio source request. The IAsyncResult it returns is the key that
        /// EndGetAudioSourceConfiguration needs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioSourceConfiguration(string ConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSourceConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End half: returns the configuration for the matching Begin call, or throws if that call
        /// failed.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioSourceConfiguration EndGetAudioSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSourceConfiguration(result);
        }
        
        /// <summary>
        /// Unpacks the token placed at index 0 by GetAudioSourceConfigurationAsync before starting
        /// the channel call through the Media interface.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ConfigurationToken = ((string)(inValues[0]));
            return ((Media)(this)).BeginGetAudioSourceConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single result so that element 0 of e.Results holds the
        /// AudioSourceConfiguration.
        /// </summary>
        private object[] OnEndGetAudioSourceConfiguration(System.IAsyncResult result) {
            AudioSourceConfiguration retVal = ((Media)(this)).EndGetAudioSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion handler posted by InvokeAsync. It does nothing unless
        /// GetAudioSourceConfigurationCompleted has subscribers.
        /// </summary>
        private void OnGetAudioSourceConfigurationCompleted(object state) {
            if ((this.GetAudioSourceConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Uses the GetAudioSourceConfigurationCompletedEventArgs1 type, so subscribers
                // receive that class rather than an unnumbered one.
                this.GetAudioSourceConfigurationCompleted(this, new GetAudioSourceConfigurationCompletedEventArgs1(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioSourceConfigurationAsync(string ConfigurationToken) {
            this.GetAudioSourceConfigurationAsync(ConfigurationToken, null);
        }
        
        /// <summary>
        /// Reuses the cached delegates when present, then queues the call with the token as the
        /// sole input value and userState carried through to the event.
        /// </summary>
        public void GetAudioSourceConfigurationAsync(string ConfigurationToken, object userState) {
            if ((this.onBeginGetAudioSourceConfigurationDelegate == null)) {
                this.onBeginGetAudioSourceConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioSourceConfiguration);
            }
            if ((this.onEndGetAudioSourceConfigurationDelegate == null)) {
                this.onEndGetAudioSourceConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioSourceConfiguration);
            }
            if ((this.onGetAudioSourceConfigurationCompletedDelegate == null)) {
                this.onGetAudioSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioSourceConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioSourceConfigurationDelegate, new object[] {
                        ConfigurationToken}, this.onEndGetAudioSourceConfigurationDelegate, this.onGetAudioSourceConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for one audio encoder configuration by token.
        /// </summary>
        public AudioEncoderConfiguration GetAudioEncoderConfiguration(string ConfigurationToken) {
            return base.Channel.GetAudioEncoderConfiguration(ConfigurationToken);
        }

        /// <summary>
        /// Begin half for the audio encoder request; callback and asyncState go straight to the
        /// channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioEncoderConfiguration(string ConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioEncoderConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End half: completes the call started by BeginGetAudioEncoderConfiguration and returns
        /// its configuration.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioEncoderConfiguration EndGetAudioEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioEncoderConfiguration(result);
        }
        
        /// <summary>
        /// Begin step: recovers the token from inValues[0] as built by
        /// GetAudioEncoderConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ConfigurationToken = ((string)(inValues[0]));
            return ((Media)(this)).BeginGetAudioEncoderConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End step: the one-element array it returns becomes e.Results in the Completed event.
        /// </summary>
        private object[] OnEndGetAudioEncoderConfiguration(System.IAsyncResult result) {
            AudioEncoderConfiguration retVal = ((Media)(this)).EndGetAudioEncoderConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetAudioEncoderConfigurationCompleted when subscribed, passing the result, error,
        /// cancel flag and user state together.
        /// </summary>
        private void OnGetAudioEncoderConfigurationCompleted(object state) {
            if ((this.GetAudioEncoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioEncoderConfigurationCompleted(this, new GetAudioEncoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioEncoderConfigurationAsync(string ConfigurationToken) {
            this.GetAudioEncoderConfigurationAsync(ConfigurationToken, null);
        }
        
        /// <summary>
        /// userState is not read here. It only travels through InvokeAsync so the handler can tell
        /// concurrent audio encoder requests apart.
        /// </summary>
        public void GetAudioEncoderConfigurationAsync(string ConfigurationToken, object userState) {
            if ((this.onBeginGetAudioEncoderConfigurationDelegate == null)) {
                this.onBeginGetAudioEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioEncoderConfiguration);
            }
            if ((this.onEndGetAudioEncoderConfigurationDelegate == null)) {
                this.onEndGetAudioEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioEncoderConfiguration);
            }
            if ((this.onGetAudioEncoderConfigurationCompletedDelegate == null)) {
                this.onGetAudioEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioEncoderConfigurationCompleted);
            }
            // Queues the request with the token as the only element of inValues.
            base.InvokeAsync(this.onBeginGetAudioEncoderConfigurationDelegate, new object[] {
                        ConfigurationToken}, this.onEndGetAudioEncoderConfigurationDelegate, this.onGetAudioEncoderConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for one video analytics configuration by token.
        /// </summary>
        public VideoAnalyticsConfiguration GetVideoAnalyticsConfiguration(string ConfigurationToken) {
            return base.Channel.GetVideoAnalyticsConfiguration(ConfigurationToken);
        }

        /// <summary>
        /// Begin half for the video analytics request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoAnalyticsConfiguration(string ConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoAnalyticsConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End half: returns the VideoAnalyticsConfiguration for the matching Begin call or throws
        /// its error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoAnalyticsConfiguration EndGetVideoAnalyticsConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoAnalyticsConfiguration(result);
        }
        
        /// <summary>
        /// Begin step: index 0 of inValues holds the token placed there by
        /// GetVideoAnalyticsConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoAnalyticsConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ConfigurationToken = ((string)(inValues[0]));
            return ((Media)(this)).BeginGetVideoAnalyticsConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End step: packs the analytics configuration as the single element of e.Results.
        /// </summary>
        private object[] OnEndGetVideoAnalyticsConfiguration(System.IAsyncResult result) {
            VideoAnalyticsConfiguration retVal = ((Media)(this)).EndGetVideoAnalyticsConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetVideoAnalyticsConfigurationCompleted only when a handler is attached.
        /// </summary>
        private void OnGetVideoAnalyticsConfigurationCompleted(object state) {
            if ((this.GetVideoAnalyticsConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoAnalyticsConfigurationCompleted(this, new GetVideoAnalyticsConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoAnalyticsConfigurationAsync(string ConfigurationToken) {
            this.GetVideoAnalyticsConfigurationAsync(ConfigurationToken, null);
        }
        
        /// <summary>
        /// Builds the three video analytics delegates on first use and then starts the queued call
        /// with the token and userState.
        /// </summary>
        public void GetVideoAnalyticsConfigurationAsync(string ConfigurationToken, object userState) {
            if ((this.onBeginGetVideoAnalyticsConfigurationDelegate == null)) {
                this.onBeginGetVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoAnalyticsConfiguration);
            }
            if ((this.onEndGetVideoAnalyticsConfigurationDelegate == null)) {
                this.onEndGetVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoAnalyticsConfiguration);
            }
            if ((this.onGetVideoAnalyticsConfigurationCompletedDelegate == null)) {
                this.onGetVideoAnalyticsConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoAnalyticsConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoAnalyticsConfigurationDelegate, new object[] {
                        ConfigurationToken}, this.onEndGetVideoAnalyticsConfigurationDelegate, this.onGetVideoAnalyticsConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for one metadata configuration by token.
        /// </summary>
        public MetadataConfiguration GetMetadataConfiguration(string ConfigurationToken) {
            return base.Channel.GetMetadataConfiguration(ConfigurationToken);
        }
        
        /// <summary>
        /// Begin half for the metadata request; the caller's callback fires when the reply arrives.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMetadataConfiguration(string ConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMetadataConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End half: pair it with the IAsyncResult from BeginGetMetadataConfiguration.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MetadataConfiguration EndGetMetadataConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetMetadataConfiguration(result);
        }
        
        /// <summary>
        /// Begin step: reads the token from inValues[0], matching the array built in
        /// GetMetadataConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetMetadataConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ConfigurationToken = ((string)(inValues[0]));
            return ((Media)(this)).BeginGetMetadataConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End step: e.Results will hold the MetadataConfiguration at index 0.
        /// </summary>
        private object[] OnEndGetMetadataConfiguration(System.IAsyncResult result) {
            MetadataConfiguration retVal = ((Media)(this)).EndGetMetadataConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetMetadataConfigurationCompleted when subscribed; errors reach handlers through
        /// the args, not as thrown exceptions.
        /// </summary>
        private void OnGetMetadataConfigurationCompleted(object state) {
            if ((this.GetMetadataConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMetadataConfigurationCompleted(this, new GetMetadataConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMetadataConfigurationAsync(string ConfigurationToken) {
            this.GetMetadataConfigurationAsync(ConfigurationToken, null);
        }
        
        /// <summary>
        /// Starts the event-based metadata request, creating its cached delegates first if this is
        /// the first call on the client.
        /// </summary>
        public void GetMetadataConfigurationAsync(string ConfigurationToken, object userState) {
            if ((this.onBeginGetMetadataConfigurationDelegate == null)) {
                this.onBeginGetMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetMetadataConfiguration);
            }
            if ((this.onEndGetMetadataConfigurationDelegate == null)) {
                this.onEndGetMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetMetadataConfiguration);
            }
            if ((this.onGetMetadataConfigurationCompletedDelegate == null)) {
                this.onGetMetadataConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMetadataConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetMetadataConfigurationDelegate, new object[] {
                        ConfigurationToken}, this.onEndGetMetadataConfigurationDelegate, this.onGetMetadataConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for one audio output configuration by token.
        /// </summary>
        public AudioOutputConfiguration GetAudioOutputConfiguration(string ConfigurationToken) {
            return base.Channel.GetAudioOutputConfiguration(ConfigurationToken);
        }

        /// <summary>
        /// Begin half for the audio output request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioOutputConfiguration(string ConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End half: returns the AudioOutputConfiguration or throws the call's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioOutputConfiguration EndGetAudioOutputConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputConfiguration(result);
        }
        
        /// <summary>
        /// Begin step: takes the token from index 0 of the array built by
        /// GetAudioOutputConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ConfigurationToken = ((string)(inValues[0]));
            return ((Media)(this)).BeginGetAudioOutputConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End step: wraps the audio output configuration as the single element of e.Results.
        /// </summary>
        private object[] OnEndGetAudioOutputConfiguration(System.IAsyncResult result) {
            AudioOutputConfiguration retVal = ((Media)(this)).EndGetAudioOutputConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion handler posted by InvokeAsync for the audio output request.
        /// </summary>
        private void OnGetAudioOutputConfigurationCompleted(object state) {
            if ((this.GetAudioOutputConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Subscribers of this event receive
                // GetAudioOutputConfigurationCompletedEventArgs1.
                this.GetAudioOutputConfigurationCompleted(this, new GetAudioOutputConfigurationCompletedEventArgs1(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioOutputConfigurationAsync(string ConfigurationToken) {
            this.GetAudioOutputConfigurationAsync(ConfigurationToken, null);
        }
        
        /// <summary>
        /// Same delegate caching and InvokeAsync call as the other per-token operations, using the
        /// audio output steps.
        /// </summary>
        public void GetAudioOutputConfigurationAsync(string ConfigurationToken, object userState) {
            if ((this.onBeginGetAudioOutputConfigurationDelegate == null)) {
                this.onBeginGetAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioOutputConfiguration);
            }
            if ((this.onEndGetAudioOutputConfigurationDelegate == null)) {
                this.onEndGetAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioOutputConfiguration);
            }
            if ((this.onGetAudioOutputConfigurationCompletedDelegate == null)) {
                this.onGetAudioOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioOutputConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioOutputConfigurationDelegate, new object[] {
                        ConfigurationToken}, this.onEndGetAudioOutputConfigurationDelegate, this.onGetAudioOutputConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for a single audio decoder configuration by token. Unlike
        /// EndGetAudioDecoderConfigurations above, it returns one object rather than an array.
        /// </summary>
        public AudioDecoderConfiguration GetAudioDecoderConfiguration(string ConfigurationToken) {
            return base.Channel.GetAudioDecoderConfiguration(ConfigurationToken);
        }

        /// <summary>
        /// Begin half for the single audio decoder request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioDecoderConfiguration(string ConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioDecoderConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End half: returns the configuration named by the token passed to the matching Begin
        /// call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioDecoderConfiguration EndGetAudioDecoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioDecoderConfiguration(result);
        }
        
        /// <summary>
        /// Begin step: recovers the token at inValues[0] from the array that
        /// GetAudioDecoderConfigurationAsync builds.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioDecoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ConfigurationToken = ((string)(inValues[0]));
            return ((Media)(this)).BeginGetAudioDecoderConfiguration(ConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// End step: packs the single AudioDecoderConfiguration for e.Results.
        /// </summary>
        private object[] OnEndGetAudioDecoderConfiguration(System.IAsyncResult result) {
            AudioDecoderConfiguration retVal = ((Media)(this)).EndGetAudioDecoderConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// It raises the same GetAudioDecoderConfigurationCompletedEventArgs type that the plural
        /// handler uses, but for the singular operation's own event.
        /// </summary>
        private void OnGetAudioDecoderConfigurationCompleted(object state) {
            if ((this.GetAudioDecoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioDecoderConfigurationCompleted(this, new GetAudioDecoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioDecoderConfigurationAsync(string ConfigurationToken) {
            this.GetAudioDecoderConfigurationAsync(ConfigurationToken, null);
        }
        
        /// <summary>
        /// These delegate fields are separate from the plural operation's, so the two audio decoder
        /// Async methods can be started independently.
        /// </summary>
        public void GetAudioDecoderConfigurationAsync(string ConfigurationToken, object userState) {
            if ((this.onBeginGetAudioDecoderConfigurationDelegate == null)) {
                this.onBeginGetAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioDecoderConfiguration);
            }
            if ((this.onEndGetAudioDecoderConfigurationDelegate == null)) {
                this.onEndGetAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioDecoderConfiguration);
            }
            if ((this.onGetAudioDecoderConfigurationCompletedDelegate == null)) {
                this.onGetAudioDecoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioDecoderConfigurationCompleted);
            }
            // Queues the single-configuration request with the token as the only input value.
            base.InvokeAsync(this.onBeginGetAudioDecoderConfigurationDelegate, new object[] {
                        ConfigurationToken}, this.onEndGetAudioDecoderConfigurationDelegate, this.onGetAudioDecoderConfigurationCompletedDelegate, userState);
        }

		/// <summary>
		/// Explicit contract method that takes the wrapped request message. Only code holding a
		/// Media reference, such as the overload below, calls it directly.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		GetCompatibleVideoEncoderConfigurationsResponse Media.GetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request) {
			return base.Channel.GetCompatibleVideoEncoderConfigurations(request);
		}

		/// <summary>
		/// Public form that takes just the profile token. It builds the request message, sends it
		/// through the explicit method and returns the Configurations array from the reply.
		/// </summary>
		public VideoEncoderConfiguration[] GetCompatibleVideoEncoderConfigurations(string ProfileToken) {
			// A new request object is created on every call, so concurrent calls do not share one.
			GetCompatibleVideoEncoderConfigurationsRequest inValue = new GetCompatibleVideoEncoderConfigurationsRequest();
			inValue.ProfileToken = ProfileToken;
			// The cast is needed to reach the explicit implementation. Without it the name binds
			// to this public string overload and a request argument would not compile.
			GetCompatibleVideoEncoderConfigurationsResponse retVal = ((Media)(this)).GetCompatibleVideoEncoderConfigurations(inValue);
			// Returns the reply's array reference directly, without copying.
			return retVal.Configurations;
		}

		/// <summary>
		/// Explicit Begin that accepts the request message and passes it to the channel unchanged.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult Media.BeginGetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginGetCompatibleVideoEncoderConfigurations(request, callback, asyncState);
		}

		/// <summary>
		/// Builds the same request as the blocking overload, so both paths send identical messages
		/// for the same profile token.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public System.IAsyncResult BeginGetCompatibleVideoEncoderConfigurations(string ProfileToken, System.AsyncCallback callback, object asyncState) {
			GetCompatibleVideoEncoderConfigurationsRequest inValue = new GetCompatibleVideoEncoderConfigurationsRequest();
			inValue.ProfileToken = ProfileToken;
			return ((Media)(this)).BeginGetCompatibleVideoEncoderConfigurations(inValue, callback, asyncState);
		}

		/// <summary>
		/// Explicit End that yields the whole response message; the public overload below unwraps
		/// it.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		GetCompatibleVideoEncoderConfigurationsResponse Media.EndGetCompatibleVideoEncoderConfigurations(System.IAsyncResult result) {
			return base.Channel.EndGetCompatibleVideoEncoderConfigurations(result);
		}

		/// <summary>
		/// Public End that returns only the array. Give it the IAsyncResult from
		/// BeginGetCompatibleVideoEncoderConfigurations.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public VideoEncoderConfiguration[] EndGetCompatibleVideoEncoderConfigurations(System.IAsyncResult result) {
			// The Media cast selects the explicit End above; without it this method would call
			// itself.
			GetCompatibleVideoEncoderConfigurationsResponse retVal = ((Media)(this)).EndGetCompatibleVideoEncoderConfigurations(result);
			return retVal.Configurations;
		}

		/// <summary>
		/// Unlike most Begin steps here, this one calls the public string overload on this rather
		/// than casting to Media, because the contract's own Begin takes a request message, not a
		/// token.
		/// </summary>
		private System.IAsyncResult OnBeginGetCompatibleVideoEncoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
			string ProfileToken = ((string)(inValues[0]));
			return this.BeginGetCompatibleVideoEncoderConfigurations(ProfileToken, callback, asyncState);
		}

		/// <summary>
		/// Finishes through the unwrapping End and stores the configuration array as the single
		/// element of e.Results.
		/// </summary>
		private object[] OnEndGetCompatibleVideoEncoderConfigurations(System.IAsyncResult result) {
			VideoEncoderConfiguration[] retVal = this.EndGetCompatibleVideoEncoderConfigurations(result);
			return new object[] {
                    retVal};
		}

		/// <summary>
		/// Raises GetCompatibleVideoEncoderConfigurationsCompleted when subscribed. Handlers get
		/// the array or the error that ended the call.
		/// </summary>
		private void OnGetCompatibleVideoEncoderConfigurationsCompleted(object state) {
			if ((this.GetCompatibleVideoEncoderConfigurationsCompleted != null)) {
				System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
				this.GetCompatibleVideoEncoderConfigurationsCompleted(this, new GetCompatibleVideoEncoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// Starts the event-based request with a null user state; the result arrives through
		/// GetCompatibleVideoEncoderConfigurationsCompleted.
		/// </summary>
		public void GetCompatibleVideoEncoderConfigurationsAsync(string ProfileToken) {
			this.GetCompatibleVideoEncoderConfigurationsAsync(ProfileToken, null);
		}
    }
}
