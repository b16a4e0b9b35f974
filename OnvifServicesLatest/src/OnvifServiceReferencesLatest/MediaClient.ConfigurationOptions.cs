/*
 * Exposes a media service's configuration-options queries, the guaranteed video encoder instance
 * count and the stream URI lookup on a WCF client, each in up to three calling styles: blocking
 * calls, Begin/End pairs and event-based Async methods. The blocking and Begin/End methods forward
 * straight to the channel proxy that ClientBase supplies. Each Async method creates three
 * delegates the first time it runs, then passes ClientBase.InvokeAsync an object array of
 * arguments. The OnBegin helper unpacks that array by position into the Begin call. The OnEnd
 * helper packs the End result into a new array, and the matching On...Completed callback turns
 * that array into typed event args and raises the Completed event. Array positions are the only
 * link between these helpers, so the packing and unpacking orders must stay in step.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {

        /// <summary>
        /// Starts the video source options request without blocking. The channel invokes callback
        /// when the reply arrives, and asyncState comes back on the returned IAsyncResult. The
        /// Advanced attribute hides this pair from default editor member lists.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoSourceConfigurationOptions(string ConfigurationToken, string ProfileToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSourceConfigurationOptions(ConfigurationToken, ProfileToken, callback, asyncState);
        }

        /// <summary>
        /// Takes the IAsyncResult from the matching Begin call. It waits if the reply has not yet
        /// arrived, and any fault or transport error from the call is thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoSourceConfigurationOptions EndGetVideoSourceConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSourceConfigurationOptions(result);
        }

        /// <summary>
        /// InvokeAsync calls this with the array built in GetVideoSourceConfigurationOptionsAsync.
        /// Index 0 must be the configuration token and index 1 the profile token. Both are strings,
        /// so a swapped packing order would not throw; it would send each token in the other's
        /// field.
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoSourceConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string configurationToken = ((string)(inValues[0]));
            string profileToken = ((string)(inValues[1]));
            return this.BeginGetVideoSourceConfigurationOptions(configurationToken, profileToken, callback, asyncState);
        }

        /// <summary>
        /// InvokeAsync calls this once the reply is in. The one-element array it returns becomes
        /// e.Results in the completion callback, so the options object sits at index 0. An
        /// exception thrown by End here is caught by InvokeAsync and reported as e.Error rather
        /// than thrown to the caller.
        /// </summary>
        private object[] OnEndGetVideoSourceConfigurationOptions(System.IAsyncResult result) {
            VideoSourceConfigurationOptions retVal = this.EndGetVideoSourceConfigurationOptions(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// InvokeAsync posts this SendOrPostCallback to the synchronization context captured when
        /// the call started, so a UI caller's handler runs on that UI thread. If nothing is
        /// subscribed, the result, including any error, is discarded.
        /// </summary>
        private void OnGetVideoSourceConfigurationOptionsCompleted(object state) {
            if ((this.GetVideoSourceConfigurationOptionsCompleted != null)) {
                // The state is the InvokeAsyncCompletedEventArgs that ClientBase built. Its
                // results, error, cancel flag and user state are passed unchanged into the typed
                // event args.
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoSourceConfigurationOptionsCompleted(this, new GetVideoSourceConfigurationOptionsCompletedEventArgs1(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null userState, so handlers for overlapping calls cannot tell them apart by
        /// state.
        /// </summary>
        public void GetVideoSourceConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken) {
            this.GetVideoSourceConfigurationOptionsAsync(ConfigurationToken, ProfileToken, null);
        }

        public void GetVideoSourceConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken, object userState) {
            // The three delegates are created on the first call and cached in fields, so later
            // calls reuse them rather than allocating new ones.
            if ((this.onBeginGetVideoSourceConfigurationOptionsDelegate == null)) {
                this.onBeginGetVideoSourceConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoSourceConfigurationOptions);
            }
            if ((this.onEndGetVideoSourceConfigurationOptionsDelegate == null)) {
                this.onEndGetVideoSourceConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoSourceConfigurationOptions);
            }
            if ((this.onGetVideoSourceConfigurationOptionsCompletedDelegate == null)) {
                this.onGetVideoSourceConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoSourceConfigurationOptionsCompleted);
            }
            // Returns at once. The options arrive later through
            // GetVideoSourceConfigurationOptionsCompleted, and only if a handler is attached.
            base.InvokeAsync(this.onBeginGetVideoSourceConfigurationOptionsDelegate, new object[] {
                        ConfigurationToken,
                        ProfileToken}, this.onEndGetVideoSourceConfigurationOptionsDelegate, this.onGetVideoSourceConfigurationOptionsCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocks the calling thread until the device replies. Faults and communication errors
        /// reach the caller as exceptions, whereas the Async form reports them in e.Error.
        /// </summary>
        public VideoEncoderConfigurationOptions GetVideoEncoderConfigurationOptions(string ConfigurationToken, string ProfileToken) {
            return base.Channel.GetVideoEncoderConfigurationOptions(ConfigurationToken, ProfileToken);
        }

        /// <summary>
        /// Takes the same two tokens as the blocking call. The returned IAsyncResult must be passed
        /// to EndGetVideoEncoderConfigurationOptions to obtain the options.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoEncoderConfigurationOptions(string ConfigurationToken, string ProfileToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoEncoderConfigurationOptions(ConfigurationToken, ProfileToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoEncoderConfigurationOptions EndGetVideoEncoderConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetVideoEncoderConfigurationOptions(result);
        }

        /// <summary>
        /// Reads the two tokens by position from the array that
        /// GetVideoEncoderConfigurationOptionsAsync built, so index 0 is the configuration token
        /// and index 1 the profile token.
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoEncoderConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string configurationToken = ((string)(inValues[0]));
            string profileToken = ((string)(inValues[1]));
            return this.BeginGetVideoEncoderConfigurationOptions(configurationToken, profileToken, callback, asyncState);
        }

        /// <summary>
        /// Places the encoder options at element 0 of the array the completion callback receives as
        /// e.Results.
        /// </summary>
        private object[] OnEndGetVideoEncoderConfigurationOptions(System.IAsyncResult result) {
            VideoEncoderConfigurationOptions retVal = this.EndGetVideoEncoderConfigurationOptions(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Because errors arrive in e.Error instead of being thrown, a handler that ignores it can
        /// miss a failed call.
        /// </summary>
        private void OnGetVideoEncoderConfigurationOptionsCompleted(object state) {
            if ((this.GetVideoEncoderConfigurationOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoEncoderConfigurationOptionsCompleted(this, new GetVideoEncoderConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Uses a null userState and defers to the three-argument overload.
        /// </summary>
        public void GetVideoEncoderConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken) {
            this.GetVideoEncoderConfigurationOptionsAsync(ConfigurationToken, ProfileToken, null);
        }

        /// <summary>
        /// Each operation keeps its own three delegate fields, so calls to different operations
        /// never share callbacks.
        /// </summary>
        public void GetVideoEncoderConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken, object userState) {
            if ((this.onBeginGetVideoEncoderConfigurationOptionsDelegate == null)) {
                this.onBeginGetVideoEncoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoEncoderConfigurationOptions);
            }
            if ((this.onEndGetVideoEncoderConfigurationOptionsDelegate == null)) {
                this.onEndGetVideoEncoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoEncoderConfigurationOptions);
            }
            if ((this.onGetVideoEncoderConfigurationOptionsCompletedDelegate == null)) {
                this.onGetVideoEncoderConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoEncoderConfigurationOptionsCompleted);
            }
            // ConfigurationToken must stay at index 0 and ProfileToken at index 1 to match
            // OnBeginGetVideoEncoderConfigurationOptions.
            base.InvokeAsync(this.onBeginGetVideoEncoderConfigurationOptionsDelegate, new object[] {
                        ConfigurationToken,
                        ProfileToken}, this.onEndGetVideoEncoderConfigurationOptionsDelegate, this.onGetVideoEncoderConfigurationOptionsCompletedDelegate, userState);
        }

        /// <summary>
        /// Fetches the allowed settings for an audio source configuration, selected by the
        /// configuration and profile tokens, synchronously on the caller's thread.
        /// </summary>
        public AudioSourceConfigurationOptions GetAudioSourceConfigurationOptions(string ConfigurationToken, string ProfileToken) {
            return base.Channel.GetAudioSourceConfigurationOptions(ConfigurationToken, ProfileToken);
        }

        /// <summary>
        /// The callback may run on a worker thread rather than the caller's synchronization
        /// context. Code that must touch a UI should use GetAudioSourceConfigurationOptionsAsync,
        /// whose Completed event is posted back to the starting context.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioSourceConfigurationOptions(string ConfigurationToken, string ProfileToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSourceConfigurationOptions(ConfigurationToken, ProfileToken, callback, asyncState);
        }

        /// <summary>
        /// Call at most once per IAsyncResult, with the one returned by
        /// BeginGetAudioSourceConfigurationOptions.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioSourceConfigurationOptions EndGetAudioSourceConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSourceConfigurationOptions(result);
        }

        /// <summary>
        /// The casts throw InvalidCastException if a non-string is packed at index 0 or 1. An array
        /// shorter than two elements raises IndexOutOfRangeException.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioSourceConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string configurationToken = ((string)(inValues[0]));
            string profileToken = ((string)(inValues[1]));
            return this.BeginGetAudioSourceConfigurationOptions(configurationToken, profileToken, callback, asyncState);
        }

        /// <summary>
        /// Wraps the audio source options as the single element that becomes e.Results.
        /// </summary>
        private object[] OnEndGetAudioSourceConfigurationOptions(System.IAsyncResult result) {
            AudioSourceConfigurationOptions retVal = this.EndGetAudioSourceConfigurationOptions(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Exits without work when GetAudioSourceConfigurationOptionsCompleted has no subscribers.
        /// Otherwise it raises the event with this as sender.
        /// </summary>
        private void OnGetAudioSourceConfigurationOptionsCompleted(object state) {
            if ((this.GetAudioSourceConfigurationOptionsCompleted != null)) {
                // The state comes from ClientBase and carries the array from
                // OnEndGetAudioSourceConfigurationOptions along with the error and cancel flags.
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioSourceConfigurationOptionsCompleted(this, new GetAudioSourceConfigurationOptionsCompletedEventArgs1(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Null userState overload. It forwards both tokens unchanged.
        /// </summary>
        public void GetAudioSourceConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken) {
            this.GetAudioSourceConfigurationOptionsAsync(ConfigurationToken, ProfileToken, null);
        }

        /// <summary>
        /// The delegate fields start null and are filled on demand. After the first call, each
        /// check finds a cached delegate and skips creation.
        /// </summary>
        public void GetAudioSourceConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken, object userState) {
            if ((this.onBeginGetAudioSourceConfigurationOptionsDelegate == null)) {
                this.onBeginGetAudioSourceConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioSourceConfigurationOptions);
            }
            if ((this.onEndGetAudioSourceConfigurationOptionsDelegate == null)) {
                this.onEndGetAudioSourceConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioSourceConfigurationOptions);
            }
            if ((this.onGetAudioSourceConfigurationOptionsCompletedDelegate == null)) {
                this.onGetAudioSourceConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioSourceConfigurationOptionsCompleted);
            }
            // Argument order here defines what OnBeginGetAudioSourceConfigurationOptions reads at
            // indexes 0 and 1.
            base.InvokeAsync(this.onBeginGetAudioSourceConfigurationOptionsDelegate, new object[] {
                        ConfigurationToken,
                        ProfileToken}, this.onEndGetAudioSourceConfigurationOptionsDelegate, this.onGetAudioSourceConfigurationOptionsCompletedDelegate, userState);
        }

        /// <summary>
        /// Synchronous query for audio encoder options. It returns whatever the channel
        /// deserializes, and any channel exception reaches the caller.
        /// </summary>
        public AudioEncoderConfigurationOptions GetAudioEncoderConfigurationOptions(string ConfigurationToken, string ProfileToken) {
            return base.Channel.GetAudioEncoderConfigurationOptions(ConfigurationToken, ProfileToken);
        }

        /// <summary>
        /// Begin half of the audio encoder options pair. Pass its IAsyncResult to
        /// EndGetAudioEncoderConfigurationOptions.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioEncoderConfigurationOptions(string ConfigurationToken, string ProfileToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioEncoderConfigurationOptions(ConfigurationToken, ProfileToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioEncoderConfigurationOptions EndGetAudioEncoderConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioEncoderConfigurationOptions(result);
        }

        /// <summary>
        /// Unpacks the tokens that GetAudioEncoderConfigurationOptionsAsync packed, configuration
        /// token first.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioEncoderConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string configurationToken = ((string)(inValues[0]));
            string profileToken = ((string)(inValues[1]));
            return this.BeginGetAudioEncoderConfigurationOptions(configurationToken, profileToken, callback, asyncState);
        }

        /// <summary>
        /// If End throws here, InvokeAsync reports the exception through the Completed event's
        /// e.Error instead.
        /// </summary>
        private object[] OnEndGetAudioEncoderConfigurationOptions(System.IAsyncResult result) {
            AudioEncoderConfigurationOptions retVal = this.EndGetAudioEncoderConfigurationOptions(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Runs on the context captured at the start of the Async call, not on the thread that
        /// received the reply.
        /// </summary>
        private void OnGetAudioEncoderConfigurationOptionsCompleted(object state) {
            if ((this.GetAudioEncoderConfigurationOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioEncoderConfigurationOptionsCompleted(this, new GetAudioEncoderConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetAudioEncoderConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken) {
            this.GetAudioEncoderConfigurationOptionsAsync(ConfigurationToken, ProfileToken, null);
        }

        /// <summary>
        /// Follows the same lazy delegate setup as the other Async methods, with fields specific to
        /// the audio encoder operation.
        /// </summary>
        public void GetAudioEncoderConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken, object userState) {
            if ((this.onBeginGetAudioEncoderConfigurationOptionsDelegate == null)) {
                this.onBeginGetAudioEncoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioEncoderConfigurationOptions);
            }
            if ((this.onEndGetAudioEncoderConfigurationOptionsDelegate == null)) {
                this.onEndGetAudioEncoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioEncoderConfigurationOptions);
            }
            if ((this.onGetAudioEncoderConfigurationOptionsCompletedDelegate == null)) {
                this.onGetAudioEncoderConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioEncoderConfigurationOptionsCompleted);
            }
            // The two tokens are packed in the order OnBeginGetAudioEncoderConfigurationOptions
            // reads them.
            base.InvokeAsync(this.onBeginGetAudioEncoderConfigurationOptionsDelegate, new object[] {
                        ConfigurationToken,
                        ProfileToken}, this.onEndGetAudioEncoderConfigurationOptionsDelegate, this.onGetAudioEncoderConfigurationOptionsCompletedDelegate, userState);
        }

        /// <summary>
        /// Synchronous metadata configuration options query keyed by the configuration and profile
        /// tokens.
        /// </summary>
        public MetadataConfigurationOptions GetMetadataConfigurationOptions(string ConfigurationToken, string ProfileToken) {
            return base.Channel.GetMetadataConfigurationOptions(ConfigurationToken, ProfileToken);
        }

        /// <summary>
        /// Begin half of the metadata options pair. The callback receives the IAsyncResult to hand
        /// to EndGetMetadataConfigurationOptions.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMetadataConfigurationOptions(string ConfigurationToken, string ProfileToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMetadataConfigurationOptions(ConfigurationToken, ProfileToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MetadataConfigurationOptions EndGetMetadataConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetMetadataConfigurationOptions(result);
        }

        /// <summary>
        /// Index 0 is the configuration token and index 1 the profile token, as packed by
        /// GetMetadataConfigurationOptionsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetMetadataConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string configurationToken = ((string)(inValues[0]));
            string profileToken = ((string)(inValues[1]));
            return this.BeginGetMetadataConfigurationOptions(configurationToken, profileToken, callback, asyncState);
        }

        /// <summary>
        /// Returns a fresh one-element array holding the metadata options for the completion event
        /// args.
        /// </summary>
        private object[] OnEndGetMetadataConfigurationOptions(System.IAsyncResult result) {
            MetadataConfigurationOptions retVal = this.EndGetMetadataConfigurationOptions(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Translates ClientBase's generic completion state into
        /// GetMetadataConfigurationOptionsCompletedEventArgs for subscribers.
        /// </summary>
        private void OnGetMetadataConfigurationOptionsCompleted(object state) {
            if ((this.GetMetadataConfigurationOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMetadataConfigurationOptionsCompleted(this, new GetMetadataConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetMetadataConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken) {
            this.GetMetadataConfigurationOptionsAsync(ConfigurationToken, ProfileToken, null);
        }

        /// <summary>
        /// Creates the three metadata delegates if they are not yet cached, then starts the call
        /// through InvokeAsync.
        /// </summary>
        public void GetMetadataConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken, object userState) {
            if ((this.onBeginGetMetadataConfigurationOptionsDelegate == null)) {
                this.onBeginGetMetadataConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetMetadataConfigurationOptions);
            }
            if ((this.onEndGetMetadataConfigurationOptionsDelegate == null)) {
                this.onEndGetMetadataConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetMetadataConfigurationOptions);
            }
            if ((this.onGetMetadataConfigurationOptionsCompletedDelegate == null)) {
                this.onGetMetadataConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMetadataConfigurationOptionsCompleted);
            }
            // The userState given here is returned unchanged on the event args, which lets a
            // handler match a reply to its request.
            base.InvokeAsync(this.onBeginGetMetadataConfigurationOptionsDelegate, new object[] {
                        ConfigurationToken,
                        ProfileToken}, this.onEndGetMetadataConfigurationOptionsDelegate, this.onGetMetadataConfigurationOptionsCompletedDelegate, userState);
        }

        /// <summary>
        /// Synchronous audio output configuration options query. It blocks until the reply arrives
        /// or the channel throws.
        /// </summary>
        public AudioOutputConfigurationOptions GetAudioOutputConfigurationOptions(string ConfigurationToken, string ProfileToken) {
            return base.Channel.GetAudioOutputConfigurationOptions(ConfigurationToken, ProfileToken);
        }

        /// <summary>
        /// Starts the audio output options request without waiting for the reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioOutputConfigurationOptions(string ConfigurationToken, string ProfileToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputConfigurationOptions(ConfigurationToken, ProfileToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioOutputConfigurationOptions EndGetAudioOutputConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputConfigurationOptions(result);
        }

        /// <summary>
        /// Reads the configuration token from index 0 and the profile token from index 1 of the
        /// array built in GetAudioOutputConfigurationOptionsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioOutputConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string configurationToken = ((string)(inValues[0]));
            string profileToken = ((string)(inValues[1]));
            return this.BeginGetAudioOutputConfigurationOptions(configurationToken, profileToken, callback, asyncState);
        }

        /// <summary>
        /// Places the audio output options at index 0 of the result array.
        /// </summary>
        private object[] OnEndGetAudioOutputConfigurationOptions(System.IAsyncResult result) {
            AudioOutputConfigurationOptions retVal = this.EndGetAudioOutputConfigurationOptions(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// The event args type used here is GetAudioOutputConfigurationOptionsCompletedEventArgs1,
        /// and it receives the result array unchanged.
        /// </summary>
        private void OnGetAudioOutputConfigurationOptionsCompleted(object state) {
            if ((this.GetAudioOutputConfigurationOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioOutputConfigurationOptionsCompleted(this, new GetAudioOutputConfigurationOptionsCompletedEventArgs1(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetAudioOutputConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken) {
            this.GetAudioOutputConfigurationOptionsAsync(ConfigurationToken, ProfileToken, null);
        }

        /// <summary>
        /// Lazily builds the audio output delegates and then hands the call to InvokeAsync, which
        /// returns at once.
        /// </summary>
        public void GetAudioOutputConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken, object userState) {
            if ((this.onBeginGetAudioOutputConfigurationOptionsDelegate == null)) {
                this.onBeginGetAudioOutputConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioOutputConfigurationOptions);
            }
            if ((this.onEndGetAudioOutputConfigurationOptionsDelegate == null)) {
                this.onEndGetAudioOutputConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioOutputConfigurationOptions);
            }
            if ((this.onGetAudioOutputConfigurationOptionsCompletedDelegate == null)) {
                this.onGetAudioOutputConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioOutputConfigurationOptionsCompleted);
            }
            // Keep this packing order in step with OnBeginGetAudioOutputConfigurationOptions.
            base.InvokeAsync(this.onBeginGetAudioOutputConfigurationOptionsDelegate, new object[] {
                        ConfigurationToken,
                        ProfileToken}, this.onEndGetAudioOutputConfigurationOptionsDelegate, this.onGetAudioOutputConfigurationOptionsCompletedDelegate, userState);
        }

        /// <summary>
        /// Synchronous audio decoder configuration options query keyed by the two tokens.
        /// </summary>
        public AudioDecoderConfigurationOptions GetAudioDecoderConfigurationOptions(string ConfigurationToken, string ProfileToken) {
            return base.Channel.GetAudioDecoderConfigurationOptions(ConfigurationToken, ProfileToken);
        }

        /// <summary>
        /// Begin half of the audio decoder options pair. EndGetAudioDecoderConfigurationOptions
        /// must get the IAsyncResult returned here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioDecoderConfigurationOptions(string ConfigurationToken, string ProfileToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioDecoderConfigurationOptions(ConfigurationToken, ProfileToken, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AudioDecoderConfigurationOptions EndGetAudioDecoderConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioDecoderConfigurationOptions(result);
        }

        /// <summary>
        /// Unpacks the two string tokens from the array that
        /// GetAudioDecoderConfigurationOptionsAsync built, in packing order.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioDecoderConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string configurationToken = ((string)(inValues[0]));
            string profileToken = ((string)(inValues[1]));
            return this.BeginGetAudioDecoderConfigurationOptions(configurationToken, profileToken, callback, asyncState);
        }

        /// <summary>
        /// Boxes nothing, since the options are a reference type. They go into slot 0 of the result
        /// array.
        /// </summary>
        private object[] OnEndGetAudioDecoderConfigurationOptions(System.IAsyncResult result) {
            AudioDecoderConfigurationOptions retVal = this.EndGetAudioDecoderConfigurationOptions(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// No handler means the decoder options reply is dropped after the call completes.
        /// </summary>
        private void OnGetAudioDecoderConfigurationOptionsCompleted(object state) {
            if ((this.GetAudioDecoderConfigurationOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioDecoderConfigurationOptionsCompleted(this, new GetAudioDecoderConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetAudioDecoderConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken) {
            this.GetAudioDecoderConfigurationOptionsAsync(ConfigurationToken, ProfileToken, null);
        }

        /// <summary>
        /// Reuses the cached audio decoder delegates once they exist, so repeated calls allocate
        /// only the argument array.
        /// </summary>
        public void GetAudioDecoderConfigurationOptionsAsync(string ConfigurationToken, string ProfileToken, object userState) {
            if ((this.onBeginGetAudioDecoderConfigurationOptionsDelegate == null)) {
                this.onBeginGetAudioDecoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioDecoderConfigurationOptions);
            }
            if ((this.onEndGetAudioDecoderConfigurationOptionsDelegate == null)) {
                this.onEndGetAudioDecoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioDecoderConfigurationOptions);
            }
            if ((this.onGetAudioDecoderConfigurationOptionsCompletedDelegate == null)) {
                this.onGetAudioDecoderConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioDecoderConfigurationOptionsCompleted);
            }
            // The argument array order must match the reads in
            // OnBeginGetAudioDecoderConfigurationOptions.
            base.InvokeAsync(this.onBeginGetAudioDecoderConfigurationOptionsDelegate, new object[] {
                        ConfigurationToken,
                        ProfileToken}, this.onEndGetAudioDecoderConfigurationOptionsDelegate, this.onGetAudioDecoderConfigurationOptionsCompletedDelegate, userState);
        }

        /// <summary>
        /// Returns one count as the method result and three more through the JPEG, H264 and MPEG4
        /// out parameters, with the configuration token as the only input. The out values are
        /// assigned only if the channel call returns normally.
        /// </summary>
        public int GetGuaranteedNumberOfVideoEncoderInstances(out int JPEG, out int H264, out int MPEG4, string ConfigurationToken) {
            return base.Channel.GetGuaranteedNumberOfVideoEncoderInstances(out JPEG, out H264, out MPEG4, ConfigurationToken);
        }

        /// <summary>
        /// Takes just the configuration token, because the four counts are outputs that the End
        /// half delivers.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetGuaranteedNumberOfVideoEncoderInstances(string ConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetGuaranteedNumberOfVideoEncoderInstances(ConfigurationToken, callback, asyncState);
        }

        /// <summary>
        /// The out parameters come before the IAsyncResult. That IAsyncResult must come from
        /// BeginGetGuaranteedNumberOfVideoEncoderInstances.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public int EndGetGuaranteedNumberOfVideoEncoderInstances(out int JPEG, out int H264, out int MPEG4, System.IAsyncResult result) {
            return base.Channel.EndGetGuaranteedNumberOfVideoEncoderInstances(out JPEG, out H264, out MPEG4, result);
        }

        /// <summary>
        /// Reads only index 0, matching the one-element array built in
        /// GetGuaranteedNumberOfVideoEncoderInstancesAsync. No profile token is involved.
        /// </summary>
        private System.IAsyncResult OnBeginGetGuaranteedNumberOfVideoEncoderInstances(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string configurationToken = ((string)(inValues[0]));
            return this.BeginGetGuaranteedNumberOfVideoEncoderInstances(configurationToken, callback, asyncState);
        }

        private object[] OnEndGetGuaranteedNumberOfVideoEncoderInstances(System.IAsyncResult result) {
            // These locals receive the three out values so they can be boxed into the result
            // array.
            int JPEG;
            int H264;
            int MPEG4;
            int retVal = this.EndGetGuaranteedNumberOfVideoEncoderInstances(out JPEG, out H264, out MPEG4, result);
            // The result array is laid out as 0 JPEG, 1 H264, 2 MPEG4 and 3 the return value. For
            // example, counts of 2, 1 and 1 with a return value of 3 yield {2, 1, 1, 3}. The event
            // args receive this array as e.Results, so reordering it changes which number appears
            // where.
            return new object[] {
                    JPEG,
                    H264,
                    MPEG4,
                    retVal};
        }

        /// <summary>
        /// Raises GetGuaranteedNumberOfVideoEncoderInstancesCompleted with the four-element array
        /// from OnEndGetGuaranteedNumberOfVideoEncoderInstances, or does nothing if no handler is
        /// attached.
        /// </summary>
        private void OnGetGuaranteedNumberOfVideoEncoderInstancesCompleted(object state) {
            if ((this.GetGuaranteedNumberOfVideoEncoderInstancesCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetGuaranteedNumberOfVideoEncoderInstancesCompleted(this, new GetGuaranteedNumberOfVideoEncoderInstancesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Null userState overload taking only the configuration token.
        /// </summary>
        public void GetGuaranteedNumberOfVideoEncoderInstancesAsync(string ConfigurationToken) {
            this.GetGuaranteedNumberOfVideoEncoderInstancesAsync(ConfigurationToken, null);
        }

        /// <summary>
        /// Follows the same lazy delegate caching as the other operations, using this operation's
        /// own three fields.
        /// </summary>
        public void GetGuaranteedNumberOfVideoEncoderInstancesAsync(string ConfigurationToken, object userState) {
            if ((this.onBeginGetGuaranteedNumberOfVideoEncoderInstancesDelegate == null)) {
                this.onBeginGetGuaranteedNumberOfVideoEncoderInstancesDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetGuaranteedNumberOfVideoEncoderInstances);
            }
            if ((this.onEndGetGuaranteedNumberOfVideoEncoderInstancesDelegate == null)) {
                this.onEndGetGuaranteedNumberOfVideoEncoderInstancesDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetGuaranteedNumberOfVideoEncoderInstances);
            }
            if ((this.onGetGuaranteedNumberOfVideoEncoderInstancesCompletedDelegate == null)) {
                this.onGetGuaranteedNumberOfVideoEncoderInstancesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetGuaranteedNumberOfVideoEncoderInstancesCompleted);
            }
            // Packs a single-element array. OnBeginGetGuaranteedNumberOfVideoEncoderInstances
            // depends on the token being at index 0.
            base.InvokeAsync(this.onBeginGetGuaranteedNumberOfVideoEncoderInstancesDelegate, new object[] {
                        ConfigurationToken}, this.onEndGetGuaranteedNumberOfVideoEncoderInstancesDelegate, this.onGetGuaranteedNumberOfVideoEncoderInstancesCompletedDelegate, userState);
        }

        /// <summary>
        /// Asks for a media URI for the given profile under the given StreamSetup. StreamSetup is
        /// an object rather than a token and is sent as passed, null included.
        /// </summary>
        public MediaUri GetStreamUri(StreamSetup StreamSetup, string ProfileToken) {
            return base.Channel.GetStreamUri(StreamSetup, ProfileToken);
        }

        /// <summary>
        /// Begin half of the stream URI pair, taking the same StreamSetup and profile token as the
        /// blocking call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStreamUri(StreamSetup StreamSetup, string ProfileToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStreamUri(StreamSetup, ProfileToken, callback, asyncState);
        }

        /// <summary>
        /// Returns the MediaUri for the IAsyncResult from BeginGetStreamUri. Any fault from the
        /// call is thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MediaUri EndGetStreamUri(System.IAsyncResult result) {
            return base.Channel.EndGetStreamUri(result);
        }

        /// <summary>
        /// Unlike the token-only operations, index 0 holds a StreamSetup. A swapped packing order
        /// therefore fails here with InvalidCastException rather than sending wrong values, while a
        /// null StreamSetup passes the cast and is forwarded.
        /// </summary>
        private System.IAsyncResult OnBeginGetStreamUri(object[] inValues, System.AsyncCallback callback, object asyncState) {
            global::OnvifServicesLatest.OnvifServiceReferencesLatest.StreamSetup streamSetup = ((global::OnvifServicesLatest.OnvifServiceReferencesLatest.StreamSetup)(inValues[0]));
            // The profile token is read from index 1.
            string profileToken = ((string)(inValues[1]));
            return this.BeginGetStreamUri(streamSetup, profileToken, callback, asyncState);
        }

        /// <summary>
        /// Places the MediaUri reply at index 0, where the completion event args find it in
        /// e.Results.
        /// </summary>
        private object[] OnEndGetStreamUri(System.IAsyncResult result) {
            global::OnvifServicesLatest.OnvifServiceReferencesLatest.MediaUri retVal = this.EndGetStreamUri(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Posted back to the caller's captured context. With no subscribers, the URI or error is
        /// discarded.
        /// </summary>
        private void OnGetStreamUriCompleted(object state) {
            if ((this.GetStreamUriCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetStreamUriCompleted(this, new GetStreamUriCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Null userState overload. Handlers cannot distinguish overlapping stream URI requests by
        /// state.
        /// </summary>
        public void GetStreamUriAsync(StreamSetup StreamSetup, string ProfileToken) {
            this.GetStreamUriAsync(StreamSetup, ProfileToken, null);
        }

        /// <summary>
        /// Creates the stream URI delegates on first use and reuses them afterwards.
        /// </summary>
        public void GetStreamUriAsync(StreamSetup StreamSetup, string ProfileToken, object userState) {
            if ((this.onBeginGetStreamUriDelegate == null)) {
                this.onBeginGetStreamUriDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetStreamUri);
            }
            if ((this.onEndGetStreamUriDelegate == null)) {
                this.onEndGetStreamUriDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetStreamUri);
            }
            if ((this.onGetStreamUriCompletedDelegate == null)) {
                this.onGetStreamUriCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStreamUriCompleted);
            }
            // StreamSetup is packed first and ProfileToken second, matching the casts in
            // OnBeginGetStreamUri.
            base.InvokeAsync(this.onBeginGetStreamUriDelegate, new object[] {
                        StreamSetup,
                        ProfileToken}, this.onEndGetStreamUriDelegate, this.onGetStreamUriCompletedDelegate, userState);
        }
    }
}
