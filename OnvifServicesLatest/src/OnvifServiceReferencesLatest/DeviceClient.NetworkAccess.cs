/*
 * Wraps a WCF channel to a device's network-access operations (network protocols, default gateway,
 * zero configuration, IP address filters, access policy), and exposes each one in three calling
 * styles. The synchronous methods and the Begin/End pairs forward to `base.Channel`. Some first
 * pack their arguments into request message objects and route through explicit `Device` interface
 * members. The event-based `XAsync` methods lazily build three cached delegates and hand them to
 * `ClientBase.InvokeAsync`. `InvokeAsync` calls the OnBegin delegate with a positional `object[]`,
 * then the OnEnd delegate, and then posts the OnCompleted callback, which raises the matching
 * public event. The order of values in each `object[]` must match the order in which its OnBegin
 * method reads them.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        /// <summary>
        /// End delegate for the event-based path: it finishes the channel call and wraps the
        /// protocol array as element 0 of a one-item `object[]`, which `InvokeAsync` later hands
        /// back as `e.Results` for the completed-event args.
        /// </summary>
        private object[] OnEndGetNetworkProtocols(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkProtocol[] retVal = this.EndGetNetworkProtocols(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback for `GetNetworkProtocolsAsync`; `InvokeAsync` posts it through the
        /// synchronization context captured when the call started, so handlers typically run on the
        /// caller's context, such as a UI thread.
        /// </summary>
        private void OnGetNetworkProtocolsCompleted(object state) {
            // With no subscribers the completion is dropped, so a failed call that nobody listens
            // for surfaces nowhere.
            if ((this.GetNetworkProtocolsCompleted != null)) {
                // `state` is always the `InvokeAsyncCompletedEventArgs` that `InvokeAsync` built,
                // so this cast holds for every call routed through the delegates below.
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Results, any error, the cancelled flag and the caller's `userState` are copied
                // into the operation-specific args type, which gives handlers typed access to the
                // `Results` array.
                this.GetNetworkProtocolsCompleted(this, new GetNetworkProtocolsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that starts the call with a null user state, so handlers cannot
        /// tell concurrent calls apart by `userState`.
        /// </summary>
        public void GetNetworkProtocolsAsync() {
            this.GetNetworkProtocolsAsync(null);
        }
        
        /// <summary>
        /// Starts the event-based call and returns at once; the outcome arrives only through the
        /// `GetNetworkProtocolsCompleted` event.
        /// </summary>
        public void GetNetworkProtocolsAsync(object userState) {
            // The three delegates are created on first use and cached in fields, so repeated calls
            // reuse the same instances instead of allocating new ones each time.
            if ((this.onBeginGetNetworkProtocolsDelegate == null)) {
                this.onBeginGetNetworkProtocolsDelegate = new BeginOperationDelegate(this.OnBeginGetNetworkProtocols);
            }
            if ((this.onEndGetNetworkProtocolsDelegate == null)) {
                this.onEndGetNetworkProtocolsDelegate = new EndOperationDelegate(this.OnEndGetNetworkProtocols);
            }
            if ((this.onGetNetworkProtocolsCompletedDelegate == null)) {
                this.onGetNetworkProtocolsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNetworkProtocolsCompleted);
            }
            // `inValues` is null because the operation takes no input; the matching OnBegin method
            // ignores that argument.
            base.InvokeAsync(this.onBeginGetNetworkProtocolsDelegate, null, this.onEndGetNetworkProtocolsDelegate, this.onGetNetworkProtocolsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// `EditorBrowsable(Advanced)` hides this member from default IntelliSense listings, which
        /// steers callers toward the unwrapped public overloads.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetNetworkProtocolsResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.SetNetworkProtocols(SetNetworkProtocolsRequest request) {
            // Any fault or communication failure from the channel propagates to the caller as an
            // exception.
            return base.Channel.SetNetworkProtocols(request);
        }
        
        /// <summary>
        /// Public synchronous form: it packs the protocol array into a `SetNetworkProtocolsRequest`
        /// and sends it through the explicit interface member.
        /// </summary>
        public void SetNetworkProtocols(OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkProtocol[] NetworkProtocols) {
            SetNetworkProtocolsRequest inValue = new SetNetworkProtocolsRequest();
            inValue.NetworkProtocols = NetworkProtocols;
            // The cast to `Device` is required because the request-taking overload is an explicit
            // interface member and is invisible on `this` directly.
            OnvifServicesLatest.OnvifServiceReferencesLatest.SetNetworkProtocolsResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).SetNetworkProtocols(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginSetNetworkProtocols(SetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNetworkProtocols(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetNetworkProtocols(OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkProtocol[] NetworkProtocols, System.AsyncCallback callback, object asyncState) {
            SetNetworkProtocolsRequest inValue = new SetNetworkProtocolsRequest();
            inValue.NetworkProtocols = NetworkProtocols;
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginSetNetworkProtocols(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetNetworkProtocolsResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndSetNetworkProtocols(System.IAsyncResult result) {
            return base.Channel.EndSetNetworkProtocols(result);
        }
        
        /// <summary>
        /// Public End wrapper. The `IAsyncResult` passed in must be the one returned by the
        /// matching Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetNetworkProtocols(System.IAsyncResult result) {
            ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndSetNetworkProtocols(result);
        }
        
        /// <summary>
        /// Begin delegate for `InvokeAsync`: it unpacks the protocol array from slot 0 of
        /// `inValues`, matching the one-element array built in `SetNetworkProtocolsAsync`.
        /// </summary>
        private System.IAsyncResult OnBeginSetNetworkProtocols(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkProtocol[] NetworkProtocols = ((OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkProtocol[])(inValues[0]));
            return this.BeginSetNetworkProtocols(NetworkProtocols, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation yields no data, so the completion side never reads
        /// `Results` for this call.
        /// </summary>
        private object[] OnEndSetNetworkProtocols(System.IAsyncResult result) {
            this.EndSetNetworkProtocols(result);
            return null;
        }
        
        /// <summary>
        /// Raises `SetNetworkProtocolsCompleted` with plain `AsyncCompletedEventArgs`, carrying
        /// only the error, cancelled flag and `userState`, since there is no result to deliver.
        /// </summary>
        private void OnSetNetworkProtocolsCompleted(object state) {
            if ((this.SetNetworkProtocolsCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetNetworkProtocolsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null `userState`. The array reference is carried through to the request,
        /// so changing it before the call starts changes what is sent.
        /// </summary>
        public void SetNetworkProtocolsAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkProtocol[] NetworkProtocols) {
            this.SetNetworkProtocolsAsync(NetworkProtocols, null);
        }
        
        /// <summary>
        /// Lazily caches the delegates in the same way as the Get operations, then queues the call.
        /// </summary>
        public void SetNetworkProtocolsAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkProtocol[] NetworkProtocols, object userState) {
            if ((this.onBeginSetNetworkProtocolsDelegate == null)) {
                this.onBeginSetNetworkProtocolsDelegate = new BeginOperationDelegate(this.OnBeginSetNetworkProtocols);
            }
            if ((this.onEndSetNetworkProtocolsDelegate == null)) {
                this.onEndSetNetworkProtocolsDelegate = new EndOperationDelegate(this.OnEndSetNetworkProtocols);
            }
            if ((this.onSetNetworkProtocolsCompletedDelegate == null)) {
                this.onSetNetworkProtocolsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetNetworkProtocolsCompleted);
            }
            // Packs the single argument at index 0, the position `OnBeginSetNetworkProtocols`
            // reads.
            base.InvokeAsync(this.onBeginSetNetworkProtocolsDelegate, new object[] {
                        NetworkProtocols}, this.onEndSetNetworkProtocolsDelegate, this.onSetNetworkProtocolsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unlike the Set operations, this Get passes straight to the channel with no request or
        /// response wrapper and returns the gateway object directly.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkGateway GetNetworkDefaultGateway() {
            return base.Channel.GetNetworkDefaultGateway();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNetworkDefaultGateway(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNetworkDefaultGateway(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkGateway EndGetNetworkDefaultGateway(System.IAsyncResult result) {
            return base.Channel.EndGetNetworkDefaultGateway(result);
        }
        
        /// <summary>
        /// `inValues` is ignored here because `GetNetworkDefaultGatewayAsync` passes null for it.
        /// </summary>
        private System.IAsyncResult OnBeginGetNetworkDefaultGateway(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetNetworkDefaultGateway(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the gateway as element 0 so that `GetNetworkDefaultGatewayCompletedEventArgs`
        /// receives it through `e.Results`.
        /// </summary>
        private object[] OnEndGetNetworkDefaultGateway(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkGateway retVal = this.EndGetNetworkDefaultGateway(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Relays the posted completion to `GetNetworkDefaultGatewayCompleted`, carrying the
        /// results, error, cancelled flag and caller state unchanged.
        /// </summary>
        private void OnGetNetworkDefaultGatewayCompleted(object state) {
            if ((this.GetNetworkDefaultGatewayCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNetworkDefaultGatewayCompleted(this, new GetNetworkDefaultGatewayCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void GetNetworkDefaultGatewayAsync() {
            this.GetNetworkDefaultGatewayAsync(null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other event-based methods; each operation keeps its own
        /// three cached fields, so operations do not share delegates.
        /// </summary>
        public void GetNetworkDefaultGatewayAsync(object userState) {
            if ((this.onBeginGetNetworkDefaultGatewayDelegate == null)) {
                this.onBeginGetNetworkDefaultGatewayDelegate = new BeginOperationDelegate(this.OnBeginGetNetworkDefaultGateway);
            }
            if ((this.onEndGetNetworkDefaultGatewayDelegate == null)) {
                this.onEndGetNetworkDefaultGatewayDelegate = new EndOperationDelegate(this.OnEndGetNetworkDefaultGateway);
            }
            if ((this.onGetNetworkDefaultGatewayCompletedDelegate == null)) {
                this.onGetNetworkDefaultGatewayCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNetworkDefaultGatewayCompleted);
            }
            // No input values are sent for this read.
            base.InvokeAsync(this.onBeginGetNetworkDefaultGatewayDelegate, null, this.onEndGetNetworkDefaultGatewayDelegate, this.onGetNetworkDefaultGatewayCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetNetworkDefaultGatewayResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.SetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request) {
            return base.Channel.SetNetworkDefaultGateway(request);
        }
        
        /// <summary>
        /// Sends IPv4 and IPv6 gateway addresses together in one request, and does not check either
        /// array before sending it.
        /// </summary>
        public void SetNetworkDefaultGateway(string[] IPv4Address, string[] IPv6Address) {
            SetNetworkDefaultGatewayRequest inValue = new SetNetworkDefaultGatewayRequest();
            inValue.IPv4Address = IPv4Address;
            inValue.IPv6Address = IPv6Address;
            // Routed through the explicit `Device` member so that the request wrapper form is what
            // reaches the channel.
            OnvifServicesLatest.OnvifServiceReferencesLatest.SetNetworkDefaultGatewayResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).SetNetworkDefaultGateway(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginSetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNetworkDefaultGateway(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetNetworkDefaultGateway(string[] IPv4Address, string[] IPv6Address, System.AsyncCallback callback, object asyncState) {
            SetNetworkDefaultGatewayRequest inValue = new SetNetworkDefaultGatewayRequest();
            inValue.IPv4Address = IPv4Address;
            inValue.IPv6Address = IPv6Address;
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginSetNetworkDefaultGateway(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetNetworkDefaultGatewayResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndSetNetworkDefaultGateway(System.IAsyncResult result) {
            return base.Channel.EndSetNetworkDefaultGateway(result);
        }
        
        /// <summary>
        /// Public End form; completing it only confirms success or rethrows the failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetNetworkDefaultGateway(System.IAsyncResult result) {
            ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndSetNetworkDefaultGateway(result);
        }
        
        /// <summary>
        /// Reads IPv4 from slot 0 and IPv6 from slot 1. Both are `string[]`, so if the array built
        /// in `SetNetworkDefaultGatewayAsync` were reordered the casts would still succeed and the
        /// address families would be silently swapped.
        /// </summary>
        private System.IAsyncResult OnBeginSetNetworkDefaultGateway(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] IPv4Address = ((string[])(inValues[0]));
            string[] IPv6Address = ((string[])(inValues[1]));
            return this.BeginSetNetworkDefaultGateway(IPv4Address, IPv6Address, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because there is no payload to hand to the completion event.
        /// </summary>
        private object[] OnEndSetNetworkDefaultGateway(System.IAsyncResult result) {
            this.EndSetNetworkDefaultGateway(result);
            return null;
        }
        
        /// <summary>
        /// Void operation, so the event args carry only error, cancellation and `userState`.
        /// </summary>
        private void OnSetNetworkDefaultGatewayCompleted(object state) {
            if ((this.SetNetworkDefaultGatewayCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetNetworkDefaultGatewayCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null `userState`.
        /// </summary>
        public void SetNetworkDefaultGatewayAsync(string[] IPv4Address, string[] IPv6Address) {
            this.SetNetworkDefaultGatewayAsync(IPv4Address, IPv6Address, null);
        }
        
        /// <summary>
        /// Queues the gateway update and returns immediately. The outcome is reported through
        /// `SetNetworkDefaultGatewayCompleted`.
        /// </summary>
        public void SetNetworkDefaultGatewayAsync(string[] IPv4Address, string[] IPv6Address, object userState) {
            if ((this.onBeginSetNetworkDefaultGatewayDelegate == null)) {
                this.onBeginSetNetworkDefaultGatewayDelegate = new BeginOperationDelegate(this.OnBeginSetNetworkDefaultGateway);
            }
            if ((this.onEndSetNetworkDefaultGatewayDelegate == null)) {
                this.onEndSetNetworkDefaultGatewayDelegate = new EndOperationDelegate(this.OnEndSetNetworkDefaultGateway);
            }
            if ((this.onSetNetworkDefaultGatewayCompletedDelegate == null)) {
                this.onSetNetworkDefaultGatewayCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetNetworkDefaultGatewayCompleted);
            }
            // The order `IPv4Address`, `IPv6Address` here is the contract
            // `OnBeginSetNetworkDefaultGateway` depends on.
            base.InvokeAsync(this.onBeginSetNetworkDefaultGatewayDelegate, new object[] {
                        IPv4Address,
                        IPv6Address}, this.onEndSetNetworkDefaultGatewayDelegate, this.onSetNetworkDefaultGatewayCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Direct channel read returning the zero-configuration object, with no message wrapper.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkZeroConfiguration GetZeroConfiguration() {
            return base.Channel.GetZeroConfiguration();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetZeroConfiguration(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetZeroConfiguration(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkZeroConfiguration EndGetZeroConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetZeroConfiguration(result);
        }
        
        /// <summary>
        /// Ignores `inValues` because the Async method sends null.
        /// </summary>
        private System.IAsyncResult OnBeginGetZeroConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetZeroConfiguration(callback, asyncState);
        }
        
        /// <summary>
        /// Places the configuration at index 0 of the results array for
        /// `GetZeroConfigurationCompletedEventArgs`.
        /// </summary>
        private object[] OnEndGetZeroConfiguration(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.NetworkZeroConfiguration retVal = this.EndGetZeroConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises `GetZeroConfigurationCompleted` only when a handler is attached.
        /// </summary>
        private void OnGetZeroConfigurationCompleted(object state) {
            if ((this.GetZeroConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetZeroConfigurationCompleted(this, new GetZeroConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null `userState` overload.
        /// </summary>
        public void GetZeroConfigurationAsync() {
            this.GetZeroConfigurationAsync(null);
        }
        
        /// <summary>
        /// Caches the delegates on first use and then queues the read.
        /// </summary>
        public void GetZeroConfigurationAsync(object userState) {
            if ((this.onBeginGetZeroConfigurationDelegate == null)) {
                this.onBeginGetZeroConfigurationDelegate = new BeginOperationDelegate(this.OnBeginGetZeroConfiguration);
            }
            if ((this.onEndGetZeroConfigurationDelegate == null)) {
                this.onEndGetZeroConfigurationDelegate = new EndOperationDelegate(this.OnEndGetZeroConfiguration);
            }
            if ((this.onGetZeroConfigurationCompletedDelegate == null)) {
                this.onGetZeroConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetZeroConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetZeroConfigurationDelegate, null, this.onEndGetZeroConfigurationDelegate, this.onGetZeroConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes the interface token and flag straight to the channel as separate parameters, with
        /// no request wrapper object.
        /// </summary>
        public void SetZeroConfiguration(string InterfaceToken, bool Enabled) {
            base.Channel.SetZeroConfiguration(InterfaceToken, Enabled);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetZeroConfiguration(string InterfaceToken, bool Enabled, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetZeroConfiguration(InterfaceToken, Enabled, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetZeroConfiguration(System.IAsyncResult result) {
            base.Channel.EndSetZeroConfiguration(result);
        }
        
        /// <summary>
        /// Begin delegate that rebuilds the typed arguments from the positional array.
        /// </summary>
        private System.IAsyncResult OnBeginSetZeroConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string InterfaceToken = ((string)(inValues[0]));
            // `Enabled` was boxed into the `object[]` by `SetZeroConfigurationAsync`, and this
            // cast unboxes it. For example, `true` is stored as a boxed bool at index 1 and comes
            // back as `true`; anything other than a boxed bool in that slot would throw.
            bool Enabled = ((bool)(inValues[1]));
            return this.BeginSetZeroConfiguration(InterfaceToken, Enabled, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation yields no data.
        /// </summary>
        private object[] OnEndSetZeroConfiguration(System.IAsyncResult result) {
            this.EndSetZeroConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Raises the completion event without results.
        /// </summary>
        private void OnSetZeroConfigurationCompleted(object state) {
            if ((this.SetZeroConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetZeroConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null `userState` overload.
        /// </summary>
        public void SetZeroConfigurationAsync(string InterfaceToken, bool Enabled) {
            this.SetZeroConfigurationAsync(InterfaceToken, Enabled, null);
        }
        
        /// <summary>
        /// Caches the delegates, then packs the token and flag for `InvokeAsync`.
        /// </summary>
        public void SetZeroConfigurationAsync(string InterfaceToken, bool Enabled, object userState) {
            if ((this.onBeginSetZeroConfigurationDelegate == null)) {
                this.onBeginSetZeroConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetZeroConfiguration);
            }
            if ((this.onEndSetZeroConfigurationDelegate == null)) {
                this.onEndSetZeroConfigurationDelegate = new EndOperationDelegate(this.OnEndSetZeroConfiguration);
            }
            if ((this.onSetZeroConfigurationCompletedDelegate == null)) {
                this.onSetZeroConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetZeroConfigurationCompleted);
            }
            // Index 0 is the token and index 1 is the boxed flag, in the order
            // `OnBeginSetZeroConfiguration` expects.
            base.InvokeAsync(this.onBeginSetZeroConfigurationDelegate, new object[] {
                        InterfaceToken,
                        Enabled}, this.onEndSetZeroConfigurationDelegate, this.onSetZeroConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Reads the device's IP address filter. The Set, Add and Remove operations below all take
        /// this same `IPAddressFilter` type.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter GetIPAddressFilter() {
            return base.Channel.GetIPAddressFilter();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetIPAddressFilter(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetIPAddressFilter(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter EndGetIPAddressFilter(System.IAsyncResult result) {
            return base.Channel.EndGetIPAddressFilter(result);
        }
        
        /// <summary>
        /// `inValues` is unused because the read takes no input.
        /// </summary>
        private System.IAsyncResult OnBeginGetIPAddressFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetIPAddressFilter(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the filter as the single results element for
        /// `GetIPAddressFilterCompletedEventArgs`.
        /// </summary>
        private object[] OnEndGetIPAddressFilter(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter retVal = this.EndGetIPAddressFilter(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the filter read outcome to `GetIPAddressFilterCompleted` subscribers.
        /// </summary>
        private void OnGetIPAddressFilterCompleted(object state) {
            if ((this.GetIPAddressFilterCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetIPAddressFilterCompleted(this, new GetIPAddressFilterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null `userState` overload.
        /// </summary>
        public void GetIPAddressFilterAsync() {
            this.GetIPAddressFilterAsync(null);
        }
        
        /// <summary>
        /// Caches the read's delegates and queues the call with no input values.
        /// </summary>
        public void GetIPAddressFilterAsync(object userState) {
            if ((this.onBeginGetIPAddressFilterDelegate == null)) {
                this.onBeginGetIPAddressFilterDelegate = new BeginOperationDelegate(this.OnBeginGetIPAddressFilter);
            }
            if ((this.onEndGetIPAddressFilterDelegate == null)) {
                this.onEndGetIPAddressFilterDelegate = new EndOperationDelegate(this.OnEndGetIPAddressFilter);
            }
            if ((this.onGetIPAddressFilterCompletedDelegate == null)) {
                this.onGetIPAddressFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetIPAddressFilterCompleted);
            }
            base.InvokeAsync(this.onBeginGetIPAddressFilterDelegate, null, this.onEndGetIPAddressFilterDelegate, this.onGetIPAddressFilterCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the whole filter object to the device in one call. Whether it replaces the
        /// existing filter or merges with it is decided by the device, not here.
        /// </summary>
        public void SetIPAddressFilter(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter) {
            base.Channel.SetIPAddressFilter(IPAddressFilter);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetIPAddressFilter(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetIPAddressFilter(IPAddressFilter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetIPAddressFilter(System.IAsyncResult result) {
            base.Channel.EndSetIPAddressFilter(result);
        }
        
        /// <summary>
        /// Unpacks the filter from slot 0, matching `SetIPAddressFilterAsync`.
        /// </summary>
        private System.IAsyncResult OnBeginSetIPAddressFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter = ((OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter)(inValues[0]));
            return this.BeginSetIPAddressFilter(IPAddressFilter, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the Set has no results.
        /// </summary>
        private object[] OnEndSetIPAddressFilter(System.IAsyncResult result) {
            this.EndSetIPAddressFilter(result);
            return null;
        }
        
        /// <summary>
        /// Reports the Set outcome without results.
        /// </summary>
        private void OnSetIPAddressFilterCompleted(object state) {
            if ((this.SetIPAddressFilterCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetIPAddressFilterCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null `userState` overload.
        /// </summary>
        public void SetIPAddressFilterAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter) {
            this.SetIPAddressFilterAsync(IPAddressFilter, null);
        }
        
        /// <summary>
        /// Caches the Set delegates and queues the call.
        /// </summary>
        public void SetIPAddressFilterAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter, object userState) {
            if ((this.onBeginSetIPAddressFilterDelegate == null)) {
                this.onBeginSetIPAddressFilterDelegate = new BeginOperationDelegate(this.OnBeginSetIPAddressFilter);
            }
            if ((this.onEndSetIPAddressFilterDelegate == null)) {
                this.onEndSetIPAddressFilterDelegate = new EndOperationDelegate(this.OnEndSetIPAddressFilter);
            }
            if ((this.onSetIPAddressFilterCompletedDelegate == null)) {
                this.onSetIPAddressFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetIPAddressFilterCompleted);
            }
            // Single argument at index 0.
            base.InvokeAsync(this.onBeginSetIPAddressFilterDelegate, new object[] {
                        IPAddressFilter}, this.onEndSetIPAddressFilterDelegate, this.onSetIPAddressFilterCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a filter to add, using the same type that the Set and Remove calls use.
        /// </summary>
        public void AddIPAddressFilter(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter) {
            base.Channel.AddIPAddressFilter(IPAddressFilter);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddIPAddressFilter(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddIPAddressFilter(IPAddressFilter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndAddIPAddressFilter(System.IAsyncResult result) {
            base.Channel.EndAddIPAddressFilter(result);
        }
        
        /// <summary>
        /// Reads the filter from slot 0 of the array built in `AddIPAddressFilterAsync`.
        /// </summary>
        private System.IAsyncResult OnBeginAddIPAddressFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter = ((OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter)(inValues[0]));
            return this.BeginAddIPAddressFilter(IPAddressFilter, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the Add returns nothing.
        /// </summary>
        private object[] OnEndAddIPAddressFilter(System.IAsyncResult result) {
            this.EndAddIPAddressFilter(result);
            return null;
        }
        
        /// <summary>
        /// Raises `AddIPAddressFilterCompleted` with only error, cancellation and state.
        /// </summary>
        private void OnAddIPAddressFilterCompleted(object state) {
            if ((this.AddIPAddressFilterCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.AddIPAddressFilterCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null `userState` overload.
        /// </summary>
        public void AddIPAddressFilterAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter) {
            this.AddIPAddressFilterAsync(IPAddressFilter, null);
        }
        
        /// <summary>
        /// Caches the Add delegates, separately from those of Set and Remove, then queues the call.
        /// </summary>
        public void AddIPAddressFilterAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter, object userState) {
            if ((this.onBeginAddIPAddressFilterDelegate == null)) {
                this.onBeginAddIPAddressFilterDelegate = new BeginOperationDelegate(this.OnBeginAddIPAddressFilter);
            }
            if ((this.onEndAddIPAddressFilterDelegate == null)) {
                this.onEndAddIPAddressFilterDelegate = new EndOperationDelegate(this.OnEndAddIPAddressFilter);
            }
            if ((this.onAddIPAddressFilterCompletedDelegate == null)) {
                this.onAddIPAddressFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddIPAddressFilterCompleted);
            }
            // Single argument packed at index 0.
            base.InvokeAsync(this.onBeginAddIPAddressFilterDelegate, new object[] {
                        IPAddressFilter}, this.onEndAddIPAddressFilterDelegate, this.onAddIPAddressFilterCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a filter to remove. The device decides what matches.
        /// </summary>
        public void RemoveIPAddressFilter(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter) {
            base.Channel.RemoveIPAddressFilter(IPAddressFilter);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveIPAddressFilter(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveIPAddressFilter(IPAddressFilter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveIPAddressFilter(System.IAsyncResult result) {
            base.Channel.EndRemoveIPAddressFilter(result);
        }
        
        /// <summary>
        /// Unpacks the filter from slot 0, matching `RemoveIPAddressFilterAsync`.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveIPAddressFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter = ((OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter)(inValues[0]));
            return this.BeginRemoveIPAddressFilter(IPAddressFilter, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because there are no results to return.
        /// </summary>
        private object[] OnEndRemoveIPAddressFilter(System.IAsyncResult result) {
            this.EndRemoveIPAddressFilter(result);
            return null;
        }
        
        /// <summary>
        /// Reports the Remove outcome to subscribers, if any.
        /// </summary>
        private void OnRemoveIPAddressFilterCompleted(object state) {
            if ((this.RemoveIPAddressFilterCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveIPAddressFilterCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null `userState` overload.
        /// </summary>
        public void RemoveIPAddressFilterAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter) {
            this.RemoveIPAddressFilterAsync(IPAddressFilter, null);
        }
        
        /// <summary>
        /// Lazily caches the Remove delegates before queuing.
        /// </summary>
        public void RemoveIPAddressFilterAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.IPAddressFilter IPAddressFilter, object userState) {
            if ((this.onBeginRemoveIPAddressFilterDelegate == null)) {
                this.onBeginRemoveIPAddressFilterDelegate = new BeginOperationDelegate(this.OnBeginRemoveIPAddressFilter);
            }
            if ((this.onEndRemoveIPAddressFilterDelegate == null)) {
                this.onEndRemoveIPAddressFilterDelegate = new EndOperationDelegate(this.OnEndRemoveIPAddressFilter);
            }
            if ((this.onRemoveIPAddressFilterCompletedDelegate == null)) {
                this.onRemoveIPAddressFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveIPAddressFilterCompleted);
            }
            // The filter is passed at index 0.
            base.InvokeAsync(this.onBeginRemoveIPAddressFilterDelegate, new object[] {
                        IPAddressFilter}, this.onEndRemoveIPAddressFilterDelegate, this.onRemoveIPAddressFilterCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Direct channel read that returns the access policy as a `BinaryData` object.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData GetAccessPolicy() {
            return base.Channel.GetAccessPolicy();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessPolicy(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessPolicy(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData EndGetAccessPolicy(System.IAsyncResult result) {
            return base.Channel.EndGetAccessPolicy(result);
        }
        
        /// <summary>
        /// Ignores `inValues` because the read takes no input.
        /// </summary>
        private System.IAsyncResult OnBeginGetAccessPolicy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAccessPolicy(callback, asyncState);
        }
        
        /// <summary>
        /// Places the policy at index 0 for `GetAccessPolicyCompletedEventArgs`.
        /// </summary>
        private object[] OnEndGetAccessPolicy(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData retVal = this.EndGetAccessPolicy(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Relays the completion to `GetAccessPolicyCompleted` when a handler is attached.
        /// </summary>
        private void OnGetAccessPolicyCompleted(object state) {
            if ((this.GetAccessPolicyCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAccessPolicyCompleted(this, new GetAccessPolicyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the event-based policy read with a null user state, through the `userState`
        /// overload.
        /// </summary>
        public void GetAccessPolicyAsync() {
            this.GetAccessPolicyAsync(null);
        }
    }
}
