/*
 * Exposes the device service's scope, discovery-mode, discovery-proxy address and
 * endpoint-reference operations on the WCF client in three calling styles: blocking calls,
 * Begin/End pairs, and event-based Async methods. Operations whose contract uses request and
 * response wrapper types go through explicit Device interface members that pass the wrapper to
 * base.Channel. The public overloads build that wrapper from plain arguments and unwrap the
 * response fields. Each Async method creates three delegates on first use, stores them in
 * per-operation fields and hands them to ClientBase.InvokeAsync. InvokeAsync runs the OnBegin
 * step, then the OnEnd step, then posts the OnCompleted callback that raises the matching
 * Completed event. Results travel as an object array from OnEnd into the event arguments, so the
 * array layout and the event-args type must stay in step.
 */
#pragma warning disable 1591

namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    
    
    /// <remarks/>
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {

        /// <summary>
        /// Wraps the scope array in a new SetScopesRequest and starts the call through the
        /// request-based Device overload on this same client. The returned IAsyncResult must later
        /// be passed to EndSetScopes to finish the call and surface any fault from the channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetScopes(string[] Scopes, System.AsyncCallback callback, object asyncState) {
            SetScopesRequest inValue = new SetScopesRequest();
            inValue.Scopes = Scopes;
            return ((Device)(this)).BeginSetScopes(inValue, callback, asyncState);
        }

        /// <summary>
        /// Explicit Device member that finishes the call on the channel and returns the whole
        /// response wrapper. It can be reached only through a Device reference, which is why the
        /// public EndSetScopes below casts this to Device.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SetScopesResponse Device.EndSetScopes(System.IAsyncResult result) {
            return base.Channel.EndSetScopes(result);
        }
        
        /// <summary>
        /// Discards the response wrapper because SetScopes hands no output values back to the
        /// caller. Any exception thrown by the channel's End call is not caught here and reaches
        /// the caller.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetScopes(System.IAsyncResult result) {
            ((Device)(this)).EndSetScopes(result);
        }
        
        /// <summary>
        /// Begin step given to InvokeAsync. The object array is the one built in SetScopesAsync, so
        /// index 0 must hold the string array of scopes; a value of another type there makes the
        /// cast throw.
        /// </summary>
        private System.IAsyncResult OnBeginSetScopes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Scopes = ((string[])(inValues[0]));
            return this.BeginSetScopes(Scopes, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because there is no result to carry. The completion callback therefore
        /// builds plain AsyncCompletedEventArgs and never reads e.Results.
        /// </summary>
        private object[] OnEndSetScopes(System.IAsyncResult result) {
            this.EndSetScopes(result);
            return null;
        }
        
        /// <summary>
        /// Runs when InvokeAsync posts completion, with state being the
        /// InvokeAsyncCompletedEventArgs it supplies. If no handler is attached to
        /// SetScopesCompleted, the outcome, including any error, is dropped without notice. Only
        /// the error, the cancel flag and the user state are forwarded.
        /// </summary>
        private void OnSetScopesCompleted(object state) {
            if ((this.SetScopesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetScopesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null user state, so handlers of SetScopesCompleted cannot tell overlapping
        /// calls apart by UserState.
        /// </summary>
        public void SetScopesAsync(string[] Scopes) {
            this.SetScopesAsync(Scopes, null);
        }
        
        /// <summary>
        /// Builds the begin, end and completion delegates only when their fields are still null, so
        /// later calls reuse the same instances. The scopes array is placed in a one-element object
        /// array that OnBeginSetScopes unpacks at index 0. The outcome is reported through
        /// SetScopesCompleted, not through a return value.
        /// </summary>
        public void SetScopesAsync(string[] Scopes, object userState) {
            if ((this.onBeginSetScopesDelegate == null)) {
                this.onBeginSetScopesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetScopes);
            }
            if ((this.onEndSetScopesDelegate == null)) {
                this.onEndSetScopesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetScopes);
            }
            if ((this.onSetScopesCompletedDelegate == null)) {
                this.onSetScopesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetScopesCompleted);
            }
            base.InvokeAsync(this.onBeginSetScopesDelegate, new object[] {
                        Scopes}, this.onEndSetScopesDelegate, this.onSetScopesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device member that sends the AddScopesRequest over the channel and returns the
        /// response wrapper unchanged. The public AddScopes overload calls it after building the
        /// request.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        AddScopesResponse Device.AddScopes(AddScopesRequest request) {
            return base.Channel.AddScopes(request);
        }

        /// <summary>
        /// Wraps ScopeItem into a new request and blocks for the round trip. The response wrapper
        /// is thrown away because AddScopes returns no data to the caller.
        /// </summary>
        public void AddScopes(string[] ScopeItem) {
            AddScopesRequest inValue = new AddScopesRequest();
            inValue.ScopeItem = ScopeItem;
            ((Device)(this)).AddScopes(inValue);
        }
        
        /// <summary>
        /// Starts the wrapper form of the call directly on the channel. The public BeginAddScopes
        /// builds the wrapper and reaches this member through the Device interface.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginAddScopes(AddScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// Applies the same wrapping as the blocking AddScopes but returns the IAsyncResult, so the
        /// caller can finish later with EndAddScopes.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddScopes(string[] ScopeItem, System.AsyncCallback callback, object asyncState) {
            AddScopesRequest inValue = new AddScopesRequest();
            inValue.ScopeItem = ScopeItem;
            return ((Device)(this)).BeginAddScopes(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the raw AddScopesResponse. The public EndAddScopes calls this and ignores the
        /// result.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        AddScopesResponse Device.EndAddScopes(System.IAsyncResult result) {
            return base.Channel.EndAddScopes(result);
        }
        
        /// <summary>
        /// Completes the call and drops the response wrapper. Channel faults raised by the End call
        /// propagate to the caller.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndAddScopes(System.IAsyncResult result) {
            ((Device)(this)).EndAddScopes(result);
        }
        
        /// <summary>
        /// Unpacks index 0 of the array built in AddScopesAsync. The layout used there and the cast
        /// here must agree.
        /// </summary>
        private System.IAsyncResult OnBeginAddScopes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] ScopeItem = ((string[])(inValues[0]));
            return this.BeginAddScopes(ScopeItem, callback, asyncState);
        }
        
        /// <summary>
        /// There is no output, so null is returned and AddScopesCompleted receives plain
        /// AsyncCompletedEventArgs.
        /// </summary>
        private object[] OnEndAddScopes(System.IAsyncResult result) {
            this.EndAddScopes(result);
            return null;
        }
        
        /// <summary>
        /// If AddScopesCompleted has no handler, the completion, including any error, is silently
        /// ignored. Otherwise only the error, the cancel flag and the user state from InvokeAsync
        /// are passed on.
        /// </summary>
        private void OnAddScopesCompleted(object state) {
            if ((this.AddScopesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.AddScopesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null user state through the overload below.
        /// </summary>
        public void AddScopesAsync(string[] ScopeItem) {
            this.AddScopesAsync(ScopeItem, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use and passes ScopeItem as the single input value.
        /// InvokeAsync later routes the outcome to OnAddScopesCompleted.
        /// </summary>
        public void AddScopesAsync(string[] ScopeItem, object userState) {
            if ((this.onBeginAddScopesDelegate == null)) {
                this.onBeginAddScopesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginAddScopes);
            }
            if ((this.onEndAddScopesDelegate == null)) {
                this.onEndAddScopesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndAddScopes);
            }
            if ((this.onAddScopesCompletedDelegate == null)) {
                this.onAddScopesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddScopesCompleted);
            }
            base.InvokeAsync(this.onBeginAddScopesDelegate, new object[] {
                        ScopeItem}, this.onEndAddScopesDelegate, this.onAddScopesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device member that sends the RemoveScopesRequest and returns the full response,
        /// which carries a ScopeItem array back.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveScopesResponse Device.RemoveScopes(RemoveScopesRequest request) {
            return base.Channel.RemoveScopes(request);
        }
        
        /// <summary>
        /// Sends the given scopes for removal, then overwrites the caller's variable through ref
        /// with the ScopeItem array from the response. The caller's original array reference is
        /// replaced rather than changed in place. A caller that kept another reference to the array
        /// it passed still sees the old contents there.
        /// </summary>
        public void RemoveScopes(ref string[] ScopeItem) {
            RemoveScopesRequest inValue = new RemoveScopesRequest();
            inValue.ScopeItem = ScopeItem;
            RemoveScopesResponse retVal = ((Device)(this)).RemoveScopes(inValue);
            ScopeItem = retVal.ScopeItem;
        }
        
        /// <summary>
        /// Starts the wrapper form of RemoveScopes on the channel. The public BeginRemoveScopes
        /// reaches it through the Device interface.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginRemoveScopes(RemoveScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// A ref parameter cannot span a Begin/End pair, so the scopes sent here are only input.
        /// The scopes coming back are returned by EndRemoveScopes instead.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveScopes(string[] ScopeItem, System.AsyncCallback callback, object asyncState) {
            RemoveScopesRequest inValue = new RemoveScopesRequest();
            inValue.ScopeItem = ScopeItem;
            return ((Device)(this)).BeginRemoveScopes(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the channel call and returns the whole RemoveScopesResponse so the public End
        /// method can unwrap it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveScopesResponse Device.EndRemoveScopes(System.IAsyncResult result) {
            return base.Channel.EndRemoveScopes(result);
        }
        
        /// <summary>
        /// Unwraps the ScopeItem array from the response. This is the same value the blocking
        /// RemoveScopes writes back through its ref parameter.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndRemoveScopes(System.IAsyncResult result) {
            RemoveScopesResponse retVal = ((Device)(this)).EndRemoveScopes(result);
            return retVal.ScopeItem;
        }
        
        /// <summary>
        /// Casts index 0 of the array from RemoveScopesAsync back to string[] before starting the
        /// call.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveScopes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] ScopeItem = ((string[])(inValues[0]));
            return this.BeginRemoveScopes(ScopeItem, callback, asyncState);
        }
        
        /// <summary>
        /// Places the returned scopes as the only element of the results array. InvokeAsync hands
        /// this array on as e.Results, which OnRemoveScopesCompleted passes to
        /// RemoveScopesCompletedEventArgs.
        /// </summary>
        private object[] OnEndRemoveScopes(System.IAsyncResult result) {
            string[] retVal = this.EndRemoveScopes(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Unlike the void operations, forwards e.Results, so handlers can read the scopes returned
        /// by the device along with the error, cancel flag and user state.
        /// </summary>
        private void OnRemoveScopesCompleted(object state) {
            if ((this.RemoveScopesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveScopesCompleted(this, new RemoveScopesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null user state.
        /// </summary>
        public void RemoveScopesAsync(string[] ScopeItem) {
            this.RemoveScopesAsync(ScopeItem, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and wraps ScopeItem as the single input. Results reach
        /// RemoveScopesCompleted through OnEndRemoveScopes and OnRemoveScopesCompleted.
        /// </summary>
        public void RemoveScopesAsync(string[] ScopeItem, object userState) {
            if ((this.onBeginRemoveScopesDelegate == null)) {
                this.onBeginRemoveScopesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginRemoveScopes);
            }
            if ((this.onEndRemoveScopesDelegate == null)) {
                this.onEndRemoveScopesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndRemoveScopes);
            }
            if ((this.onRemoveScopesCompletedDelegate == null)) {
                this.onRemoveScopesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveScopesCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveScopesDelegate, new object[] {
                        ScopeItem}, this.onEndRemoveScopesDelegate, this.onRemoveScopesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Calls the channel directly with no request wrapper, because the Device contract declares
        /// this operation with a bare DiscoveryMode return.
        /// </summary>
        public DiscoveryMode GetDiscoveryMode() {
            return base.Channel.GetDiscoveryMode();
        }
        
        /// <summary>
        /// Passes the callback and state straight to the channel. There are no arguments to wrap.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDiscoveryMode(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDiscoveryMode(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DiscoveryMode produced when the channel completes the call.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public DiscoveryMode EndGetDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndGetDiscoveryMode(result);
        }
        
        /// <summary>
        /// Ignores inValues, which is null here because GetDiscoveryModeAsync passes no input
        /// array.
        /// </summary>
        private System.IAsyncResult OnBeginGetDiscoveryMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDiscoveryMode(callback, asyncState);
        }
        
        /// <summary>
        /// Stores the DiscoveryMode at index 0 of the results array, which becomes e.Results for
        /// GetDiscoveryModeCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetDiscoveryMode(System.IAsyncResult result) {
            DiscoveryMode retVal = this.EndGetDiscoveryMode(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the results array together with error, cancel and user state. Nothing is raised
        /// when no handler is attached.
        /// </summary>
        private void OnGetDiscoveryModeCompleted(object state) {
            if ((this.GetDiscoveryModeCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDiscoveryModeCompleted(this, new GetDiscoveryModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null user state.
        /// </summary>
        public void GetDiscoveryModeAsync() {
            this.GetDiscoveryModeAsync(null);
        }
        
        /// <summary>
        /// Passes null as the input array because the begin step takes no arguments. The delegates
        /// are created once and then reused.
        /// </summary>
        public void GetDiscoveryModeAsync(object userState) {
            if ((this.onBeginGetDiscoveryModeDelegate == null)) {
                this.onBeginGetDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDiscoveryMode);
            }
            if ((this.onEndGetDiscoveryModeDelegate == null)) {
                this.onEndGetDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDiscoveryMode);
            }
            if ((this.onGetDiscoveryModeCompletedDelegate == null)) {
                this.onGetDiscoveryModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDiscoveryModeCompleted);
            }
            base.InvokeAsync(this.onBeginGetDiscoveryModeDelegate, null, this.onEndGetDiscoveryModeDelegate, this.onGetDiscoveryModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the mode as a bare parameter straight to the channel. No wrapper is involved,
        /// matching the contract's direct signature.
        /// </summary>
        public void SetDiscoveryMode(DiscoveryMode DiscoveryMode) {
            base.Channel.SetDiscoveryMode(DiscoveryMode);
        }
        
        /// <summary>
        /// Starts the set on the channel with the mode passed as is.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDiscoveryMode(DiscoveryMode DiscoveryMode, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDiscoveryMode(DiscoveryMode, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the channel call. There is no value to return, but faults still propagate.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetDiscoveryMode(System.IAsyncResult result) {
            base.Channel.EndSetDiscoveryMode(result);
        }
        
        /// <summary>
        /// The cast expects index 0 to hold a DiscoveryMode as placed by SetDiscoveryModeAsync; a
        /// value of another type makes it throw.
        /// </summary>
        private System.IAsyncResult OnBeginSetDiscoveryMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DiscoveryMode DiscoveryMode = ((DiscoveryMode)(inValues[0]));
            return this.BeginSetDiscoveryMode(DiscoveryMode, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because setting the mode yields no result for the completion event.
        /// </summary>
        private object[] OnEndSetDiscoveryMode(System.IAsyncResult result) {
            this.EndSetDiscoveryMode(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetDiscoveryModeCompleted with plain AsyncCompletedEventArgs, or does nothing if
        /// no handler is attached.
        /// </summary>
        private void OnSetDiscoveryModeCompleted(object state) {
            if ((this.SetDiscoveryModeCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDiscoveryModeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null user state.
        /// </summary>
        public void SetDiscoveryModeAsync(DiscoveryMode DiscoveryMode) {
            this.SetDiscoveryModeAsync(DiscoveryMode, null);
        }
        
        /// <summary>
        /// Wraps the mode as the single input value and caches the three delegates on first use
        /// before handing off to InvokeAsync.
        /// </summary>
        public void SetDiscoveryModeAsync(DiscoveryMode DiscoveryMode, object userState) {
            if ((this.onBeginSetDiscoveryModeDelegate == null)) {
                this.onBeginSetDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetDiscoveryMode);
            }
            if ((this.onEndSetDiscoveryModeDelegate == null)) {
                this.onEndSetDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetDiscoveryMode);
            }
            if ((this.onSetDiscoveryModeCompletedDelegate == null)) {
                this.onSetDiscoveryModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDiscoveryModeCompleted);
            }
            base.InvokeAsync(this.onBeginSetDiscoveryModeDelegate, new object[] {
                        DiscoveryMode}, this.onEndSetDiscoveryModeDelegate, this.onSetDiscoveryModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Reads the remote discovery mode straight from the channel with no wrapper types, in the
        /// same shape as GetDiscoveryMode.
        /// </summary>
        public DiscoveryMode GetRemoteDiscoveryMode() {
            return base.Channel.GetRemoteDiscoveryMode();
        }
        
        /// <summary>
        /// Starts the read on the channel. There are no arguments to pass.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRemoteDiscoveryMode(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRemoteDiscoveryMode(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DiscoveryMode once the channel completes the call.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public DiscoveryMode EndGetRemoteDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndGetRemoteDiscoveryMode(result);
        }
        
        /// <summary>
        /// inValues is unused because GetRemoteDiscoveryModeAsync supplies null.
        /// </summary>
        private System.IAsyncResult OnBeginGetRemoteDiscoveryMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetRemoteDiscoveryMode(callback, asyncState);
        }
        
        /// <summary>
        /// Stores the result at index 0 so GetRemoteDiscoveryModeCompletedEventArgs receives it
        /// through e.Results.
        /// </summary>
        private object[] OnEndGetRemoteDiscoveryMode(System.IAsyncResult result) {
            DiscoveryMode retVal = this.EndGetRemoteDiscoveryMode(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards results, error, cancel flag and user state to the event. It is skipped when
        /// nothing is subscribed.
        /// </summary>
        private void OnGetRemoteDiscoveryModeCompleted(object state) {
            if ((this.GetRemoteDiscoveryModeCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRemoteDiscoveryModeCompleted(this, new GetRemoteDiscoveryModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null user state.
        /// </summary>
        public void GetRemoteDiscoveryModeAsync() {
            this.GetRemoteDiscoveryModeAsync(null);
        }
        
        /// <summary>
        /// Creates the delegates only if their fields are null, then starts the call with no input
        /// array.
        /// </summary>
        public void GetRemoteDiscoveryModeAsync(object userState) {
            if ((this.onBeginGetRemoteDiscoveryModeDelegate == null)) {
                this.onBeginGetRemoteDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetRemoteDiscoveryMode);
            }
            if ((this.onEndGetRemoteDiscoveryModeDelegate == null)) {
                this.onEndGetRemoteDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetRemoteDiscoveryMode);
            }
            if ((this.onGetRemoteDiscoveryModeCompletedDelegate == null)) {
                this.onGetRemoteDiscoveryModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRemoteDiscoveryModeCompleted);
            }
            base.InvokeAsync(this.onBeginGetRemoteDiscoveryModeDelegate, null, this.onEndGetRemoteDiscoveryModeDelegate, this.onGetRemoteDiscoveryModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the remote discovery mode directly on the channel as a bare parameter.
        /// </summary>
        public void SetRemoteDiscoveryMode(DiscoveryMode RemoteDiscoveryMode) {
            base.Channel.SetRemoteDiscoveryMode(RemoteDiscoveryMode);
        }
        
        /// <summary>
        /// Starts the set on the channel with the mode passed unchanged.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetRemoteDiscoveryMode(DiscoveryMode RemoteDiscoveryMode, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRemoteDiscoveryMode(RemoteDiscoveryMode, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the channel call. Faults from the device surface here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetRemoteDiscoveryMode(System.IAsyncResult result) {
            base.Channel.EndSetRemoteDiscoveryMode(result);
        }
        
        /// <summary>
        /// Casts index 0 back to DiscoveryMode. It must match the single value placed there by
        /// SetRemoteDiscoveryModeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetRemoteDiscoveryMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DiscoveryMode RemoteDiscoveryMode = ((DiscoveryMode)(inValues[0]));
            return this.BeginSetRemoteDiscoveryMode(RemoteDiscoveryMode, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation carries no result into the completion event.
        /// </summary>
        private object[] OnEndSetRemoteDiscoveryMode(System.IAsyncResult result) {
            this.EndSetRemoteDiscoveryMode(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetRemoteDiscoveryModeCompleted with plain AsyncCompletedEventArgs when a handler
        /// is attached.
        /// </summary>
        private void OnSetRemoteDiscoveryModeCompleted(object state) {
            if ((this.SetRemoteDiscoveryModeCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetRemoteDiscoveryModeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null user state.
        /// </summary>
        public void SetRemoteDiscoveryModeAsync(DiscoveryMode RemoteDiscoveryMode) {
            this.SetRemoteDiscoveryModeAsync(RemoteDiscoveryMode, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and wraps RemoteDiscoveryMode as the single input
        /// value for InvokeAsync.
        /// </summary>
        public void SetRemoteDiscoveryModeAsync(DiscoveryMode RemoteDiscoveryMode, object userState) {
            if ((this.onBeginSetRemoteDiscoveryModeDelegate == null)) {
                this.onBeginSetRemoteDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetRemoteDiscoveryMode);
            }
            if ((this.onEndSetRemoteDiscoveryModeDelegate == null)) {
                this.onEndSetRemoteDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetRemoteDiscoveryMode);
            }
            if ((this.onSetRemoteDiscoveryModeCompletedDelegate == null)) {
                this.onSetRemoteDiscoveryModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRemoteDiscoveryModeCompleted);
            }
            base.InvokeAsync(this.onBeginSetRemoteDiscoveryModeDelegate, new object[] {
                        RemoteDiscoveryMode}, this.onEndSetRemoteDiscoveryModeDelegate, this.onSetRemoteDiscoveryModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device member that sends the GetDPAddressesRequest over the channel and returns
        /// the full response wrapper.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDPAddressesResponse Device.GetDPAddresses(GetDPAddressesRequest request) {
            return base.Channel.GetDPAddresses(request);
        }
        
        /// <summary>
        /// Sends a freshly built, empty GetDPAddressesRequest, since the operation takes no inputs,
        /// and returns only the DPAddress array from the response.
        /// </summary>
        public NetworkHost[] GetDPAddresses() {
            GetDPAddressesRequest inValue = new GetDPAddressesRequest();
            GetDPAddressesResponse retVal = ((Device)(this)).GetDPAddresses(inValue);
            return retVal.DPAddress;
        }
        
        /// <summary>
        /// Starts the wrapper form on the channel. The public BeginGetDPAddresses builds the empty
        /// request first.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginGetDPAddresses(GetDPAddressesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDPAddresses(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the empty request here, so callers never handle the wrapper type.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDPAddresses(System.AsyncCallback callback, object asyncState) {
            GetDPAddressesRequest inValue = new GetDPAddressesRequest();
            return ((Device)(this)).BeginGetDPAddresses(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the raw response. The public EndGetDPAddresses extracts DPAddress from it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDPAddressesResponse Device.EndGetDPAddresses(System.IAsyncResult result) {
            return base.Channel.EndGetDPAddresses(result);
        }
        
        /// <summary>
        /// Unwraps the NetworkHost array from the response after the channel completes.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public NetworkHost[] EndGetDPAddresses(System.IAsyncResult result) {
            GetDPAddressesResponse retVal = ((Device)(this)).EndGetDPAddresses(result);
            return retVal.DPAddress;
        }
        
        /// <summary>
        /// Ignores inValues because GetDPAddressesAsync passes null.
        /// </summary>
        private System.IAsyncResult OnBeginGetDPAddresses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDPAddresses(callback, asyncState);
        }
        
        /// <summary>
        /// Places the address array at index 0 of the results for GetDPAddressesCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetDPAddresses(System.IAsyncResult result) {
            NetworkHost[] retVal = this.EndGetDPAddresses(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes e.Results on with error, cancel and user state. Nothing happens if no handler is
        /// attached.
        /// </summary>
        private void OnGetDPAddressesCompleted(object state) {
            if ((this.GetDPAddressesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDPAddressesCompleted(this, new GetDPAddressesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null user state.
        /// </summary>
        public void GetDPAddressesAsync() {
            this.GetDPAddressesAsync(null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and starts the call with a null input array, since the
        /// request has no fields to fill.
        /// </summary>
        public void GetDPAddressesAsync(object userState) {
            if ((this.onBeginGetDPAddressesDelegate == null)) {
                this.onBeginGetDPAddressesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDPAddresses);
            }
            if ((this.onEndGetDPAddressesDelegate == null)) {
                this.onEndGetDPAddressesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDPAddresses);
            }
            if ((this.onGetDPAddressesCompletedDelegate == null)) {
                this.onGetDPAddressesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDPAddressesCompleted);
            }
            base.InvokeAsync(this.onBeginGetDPAddressesDelegate, null, this.onEndGetDPAddressesDelegate, this.onGetDPAddressesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device member that sends the SetDPAddressesRequest over the channel and returns
        /// the response wrapper.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDPAddressesResponse Device.SetDPAddresses(SetDPAddressesRequest request) {
            return base.Channel.SetDPAddresses(request);
        }
        
        /// <summary>
        /// Wraps the address array in a new request and blocks for the round trip. The response is
        /// discarded because nothing is returned.
        /// </summary>
        public void SetDPAddresses(NetworkHost[] DPAddress) {
            SetDPAddressesRequest inValue = new SetDPAddressesRequest();
            inValue.DPAddress = DPAddress;
            ((Device)(this)).SetDPAddresses(inValue);
        }
        
        /// <summary>
        /// Starts the wrapper form of SetDPAddresses on the channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginSetDPAddresses(SetDPAddressesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDPAddresses(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the request from the address array and starts the call through the Device
        /// interface overload.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDPAddresses(NetworkHost[] DPAddress, System.AsyncCallback callback, object asyncState) {
            SetDPAddressesRequest inValue = new SetDPAddressesRequest();
            inValue.DPAddress = DPAddress;
            return ((Device)(this)).BeginSetDPAddresses(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the raw SetDPAddressesResponse to the public End method, which ignores it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDPAddressesResponse Device.EndSetDPAddresses(System.IAsyncResult result) {
            return base.Channel.EndSetDPAddresses(result);
        }
        
        /// <summary>
        /// Completes the call, dropping the response. Channel faults still propagate.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetDPAddresses(System.IAsyncResult result) {
            ((Device)(this)).EndSetDPAddresses(result);
        }
        
        /// <summary>
        /// Casts index 0 back to NetworkHost[]. The array layout must match the one built in
        /// SetDPAddressesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetDPAddresses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            NetworkHost[] DPAddress = ((NetworkHost[])(inValues[0]));
            return this.BeginSetDPAddresses(DPAddress, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because there is no result to carry into SetDPAddressesCompleted.
        /// </summary>
        private object[] OnEndSetDPAddresses(System.IAsyncResult result) {
            this.EndSetDPAddresses(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetDPAddressesCompleted with plain AsyncCompletedEventArgs when a handler is
        /// attached.
        /// </summary>
        private void OnSetDPAddressesCompleted(object state) {
            if ((this.SetDPAddressesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDPAddressesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null user state.
        /// </summary>
        public void SetDPAddressesAsync(NetworkHost[] DPAddress) {
            this.SetDPAddressesAsync(DPAddress, null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and wraps DPAddress as the single input value.
        /// </summary>
        public void SetDPAddressesAsync(NetworkHost[] DPAddress, object userState) {
            if ((this.onBeginSetDPAddressesDelegate == null)) {
                this.onBeginSetDPAddressesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetDPAddresses);
            }
            if ((this.onEndSetDPAddressesDelegate == null)) {
                this.onEndSetDPAddressesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetDPAddresses);
            }
            if ((this.onSetDPAddressesCompletedDelegate == null)) {
                this.onSetDPAddressesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDPAddressesCompleted);
            }
            base.InvokeAsync(this.onBeginSetDPAddressesDelegate, new object[] {
                        DPAddress}, this.onEndSetDPAddressesDelegate, this.onSetDPAddressesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device member that sends the GetEndpointReferenceRequest and returns the full
        /// response, which holds both GUID and Any.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEndpointReferenceResponse Device.GetEndpointReference(GetEndpointReferenceRequest request) {
            return base.Channel.GetEndpointReference(request);
        }
        
        /// <summary>
        /// Splits one response into two outputs: the GUID string as the return value and the Any
        /// element array through the out parameter. Any receives whatever array the response holds,
        /// null included.
        /// </summary>
        public string GetEndpointReference(out System.Xml.XmlElement[] Any) {
            GetEndpointReferenceRequest inValue = new GetEndpointReferenceRequest();
            GetEndpointReferenceResponse retVal = ((Device)(this)).GetEndpointReference(inValue);
            Any = retVal.Any;
            return retVal.GUID;
        }
        
        /// <summary>
        /// Starts the wrapper form of GetEndpointReference on the channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginGetEndpointReference(GetEndpointReferenceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEndpointReference(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the empty request itself, so callers need no wrapper type.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetEndpointReference(System.AsyncCallback callback, object asyncState) {
            GetEndpointReferenceRequest inValue = new GetEndpointReferenceRequest();
            return ((Device)(this)).BeginGetEndpointReference(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the raw response for the public End method to split.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEndpointReferenceResponse Device.EndGetEndpointReference(System.IAsyncResult result) {
            return base.Channel.EndGetEndpointReference(result);
        }
        
        /// <summary>
        /// Asynchronous counterpart of GetEndpointReference. It splits the same response into the
        /// returned GUID and the out Any array.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetEndpointReference(System.IAsyncResult result, out System.Xml.XmlElement[] Any) {
            GetEndpointReferenceResponse retVal = ((Device)(this)).EndGetEndpointReference(result);
            Any = retVal.Any;
            return retVal.GUID;
        }
        
        /// <summary>
        /// Ignores inValues because the operation has no inputs.
        /// </summary>
        private System.IAsyncResult OnBeginGetEndpointReference(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetEndpointReference(callback, asyncState);
        }
        
        /// <summary>
        /// Any starts at the value from GetDefaultValueForInitialization and is then overwritten
        /// through the out argument. The results array holds Any at index 0 and the GUID string at
        /// index 1. That order is what GetEndpointReferenceCompletedEventArgs receives in
        /// e.Results, so reordering it changes what each index means there.
        /// </summary>
        private object[] OnEndGetEndpointReference(System.IAsyncResult result) {
            System.Xml.XmlElement[] Any = this.GetDefaultValueForInitialization<System.Xml.XmlElement[]>();
            string retVal = this.EndGetEndpointReference(result, out Any);
            return new object[] {
                    Any,
                    retVal};
        }
        
        /// <summary>
        /// Forwards the two-element results array with error, cancel flag and user state. It does
        /// nothing when no handler is attached.
        /// </summary>
        private void OnGetEndpointReferenceCompleted(object state) {
            if ((this.GetEndpointReferenceCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEndpointReferenceCompleted(this, new GetEndpointReferenceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the call with a null user state through the overload that takes a user state.
        /// </summary>
        public void GetEndpointReferenceAsync() {
            this.GetEndpointReferenceAsync(null);
        }
    }
}

#pragma warning restore 1591
