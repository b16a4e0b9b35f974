/*
 * Exposes the device's network settings (hostname, DNS, NTP, dynamic DNS, interfaces and
 * protocols) as thin wrappers over the WCF channel held by ClientBase. Each operation comes in up
 * to three calling styles: a blocking call, a Begin/End pair in the asynchronous programming
 * model, and an event-based Async method. The event-based style follows a fixed chain. The Async
 * method packs its arguments into an object array and passes three cached delegates to
 * ClientBase.InvokeAsync. The OnBegin adapter unpacks the array and calls Begin, the OnEnd adapter
 * calls End and packs the results, and the Completed adapter raises the matching event. Operations
 * whose contract uses wrapped request and response messages also have explicit Device
 * implementations, which the public overloads reach by casting this to Device.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ComponentModel;
    using System;
    
    
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        /// <remarks/>
        public void SetHostnameAsync(string Name, object userState) {
            // The three delegates are created on first use and kept in fields of this client, so
            // every later SetHostnameAsync call on the same instance reuses the same delegate
            // objects.
            if ((this.onBeginSetHostnameDelegate == null)) {
                this.onBeginSetHostnameDelegate = new BeginOperationDelegate(this.OnBeginSetHostname);
            }
            if ((this.onEndSetHostnameDelegate == null)) {
                this.onEndSetHostnameDelegate = new EndOperationDelegate(this.OnEndSetHostname);
            }
            if ((this.onSetHostnameCompletedDelegate == null)) {
                this.onSetHostnameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetHostnameCompleted);
            }
            // InvokeAsync hands this array back to the begin delegate as inValues, so Name must
            // sit at index 0 for the adapter that unpacks it.
            base.InvokeAsync(this.onBeginSetHostnameDelegate, new object[] {
                        Name}, this.onEndSetHostnameDelegate, this.onSetHostnameCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool SetHostnameFromDHCP(bool FromDHCP) {
            // Blocking call that forwards straight to the channel and returns the device's boolean
            // reply unchanged; faults and communication exceptions from the channel reach the
            // caller.
            return base.Channel.SetHostnameFromDHCP(FromDHCP);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetHostnameFromDHCP(bool FromDHCP, System.AsyncCallback callback, object asyncState) {
            // Starts the call without blocking; callback runs when the reply arrives, and
            // asyncState travels with the returned IAsyncResult.
            return base.Channel.BeginSetHostnameFromDHCP(FromDHCP, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndSetHostnameFromDHCP(System.IAsyncResult result) {
            // Expects the IAsyncResult returned by BeginSetHostnameFromDHCP; it waits for
            // completion if needed and rethrows any failure of the call here.
            return base.Channel.EndSetHostnameFromDHCP(result);
        }
        
        /// <summary>
        /// Has the BeginOperationDelegate shape that InvokeAsync requires and turns the positional
        /// argument array back into the typed parameter.
        /// </summary>
        private System.IAsyncResult OnBeginSetHostnameFromDHCP(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes index 0, which SetHostnameFromDHCPAsync fills with FromDHCP; an element of
            // any other type would throw InvalidCastException at this cast.
            bool FromDHCP = ((bool)(inValues[0]));
            return this.BeginSetHostnameFromDHCP(FromDHCP, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single bool in a one-element array, the form an EndOperationDelegate returns
        /// and that InvokeAsync later exposes as Results.
        /// </summary>
        private object[] OnEndSetHostnameFromDHCP(System.IAsyncResult result) {
            bool retVal = this.EndSetHostnameFromDHCP(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync uses to report completion; state is the
        /// InvokeAsyncCompletedEventArgs holding the results array or the error raised by the end
        /// adapter.
        /// </summary>
        private void OnSetHostnameFromDHCPCompleted(object state) {
            // The event is raised only when a handler is attached; with no subscriber, nothing
            // further happens with the outcome.
            if ((this.SetHostnameFromDHCPCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Passes Results, Error, Cancelled and UserState into the operation-specific args
                // type so handlers can read the boolean reply through it.
                this.SetHostnameFromDHCPCompleted(this, new SetHostnameFromDHCPCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetHostnameFromDHCPAsync(bool FromDHCP) {
            // Overload that supplies a null userState, so the Completed handler sees null as
            // UserState.
            this.SetHostnameFromDHCPAsync(FromDHCP, null);
        }
        
        /// <remarks/>
        public void SetHostnameFromDHCPAsync(bool FromDHCP, object userState) {
            // Lazy creation here means the adapters are only built for operations a caller
            // actually invokes through the event-based style.
            if ((this.onBeginSetHostnameFromDHCPDelegate == null)) {
                this.onBeginSetHostnameFromDHCPDelegate = new BeginOperationDelegate(this.OnBeginSetHostnameFromDHCP);
            }
            if ((this.onEndSetHostnameFromDHCPDelegate == null)) {
                this.onEndSetHostnameFromDHCPDelegate = new EndOperationDelegate(this.OnEndSetHostnameFromDHCP);
            }
            if ((this.onSetHostnameFromDHCPCompletedDelegate == null)) {
                this.onSetHostnameFromDHCPCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetHostnameFromDHCPCompleted);
            }
            // FromDHCP is boxed at index 0, the position OnBeginSetHostnameFromDHCP unboxes.
            base.InvokeAsync(this.onBeginSetHostnameFromDHCPDelegate, new object[] {
                        FromDHCP}, this.onEndSetHostnameFromDHCPDelegate, this.onSetHostnameFromDHCPCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public DNSInformation GetDNS() {
            // Blocking read of the device's DNS settings; returns whatever DNSInformation the
            // channel deserialises from the reply.
            return base.Channel.GetDNS();
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDNS(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDNS(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DNSInformation EndGetDNS(System.IAsyncResult result) {
            return base.Channel.EndGetDNS(result);
        }
        
        /// <summary>
        /// GetDNS takes no arguments, so inValues is not read; GetDNSAsync passes null for it.
        /// </summary>
        private System.IAsyncResult OnBeginGetDNS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDNS(callback, asyncState);
        }
        
        /// <summary>
        /// Places the DNSInformation reply in a one-element array so it reaches
        /// GetDNSCompletedEventArgs as its results.
        /// </summary>
        private object[] OnEndGetDNS(System.IAsyncResult result) {
            DNSInformation retVal = this.EndGetDNS(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Same completion pattern as the other read operations: a typed args object is built only
        /// when someone listens.
        /// </summary>
        private void OnGetDNSCompleted(object state) {
            if ((this.GetDNSCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDNSCompleted(this, new GetDNSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetDNSAsync() {
            // Delegates to the userState overload with null, keeping a single code path for the
            // delegate setup.
            this.GetDNSAsync(null);
        }
        
        /// <remarks/>
        public void GetDNSAsync(object userState) {
            if ((this.onBeginGetDNSDelegate == null)) {
                this.onBeginGetDNSDelegate = new BeginOperationDelegate(this.OnBeginGetDNS);
            }
            if ((this.onEndGetDNSDelegate == null)) {
                this.onEndGetDNSDelegate = new EndOperationDelegate(this.OnEndGetDNS);
            }
            if ((this.onGetDNSCompletedDelegate == null)) {
                this.onGetDNSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDNSCompleted);
            }
            // Null is passed as the argument array because the operation has no inputs and
            // OnBeginGetDNS ignores it.
            base.InvokeAsync(this.onBeginGetDNSDelegate, null, this.onEndGetDNSDelegate, this.onGetDNSCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDNSResponse Device.SetDNS(SetDNSRequest request) {
            // Explicit Device implementation that takes the wrapped request message; it is
            // reachable only through a Device-typed reference, which is why the public SetDNS
            // casts this to Device.
            return base.Channel.SetDNS(request);
        }
        
        /// <remarks/>
        public void SetDNS(bool FromDHCP, string[] SearchDomain, IPAddress[] DNSManual) {
            // Builds the request message from the three loose parameters; null values are stored
            // as given, with no checks in this method.
            SetDNSRequest inValue = new SetDNSRequest();
            inValue.FromDHCP = FromDHCP;
            inValue.SearchDomain = SearchDomain;
            inValue.DNSManual = DNSManual;
            // The cast to Device selects the explicit message-based overload instead of calling
            // this public method again; the public method returns void, so the caller receives
            // nothing from the response.
            OnvifServiceReferencesLatest.SetDNSResponse retVal = ((Device)(this)).SetDNS(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginSetDNS(SetDNSRequest request, System.AsyncCallback callback, object asyncState) {
            // Message-based Begin that forwards the prepared SetDNSRequest to the channel
            // unchanged.
            return base.Channel.BeginSetDNS(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDNS(bool FromDHCP, string[] SearchDomain, IPAddress[] DNSManual, System.AsyncCallback callback, object asyncState) {
            // Same request construction as the blocking SetDNS, so the blocking, Begin/End and
            // event-based styles all send an identically shaped message.
            SetDNSRequest inValue = new SetDNSRequest();
            inValue.FromDHCP = FromDHCP;
            inValue.SearchDomain = SearchDomain;
            inValue.DNSManual = DNSManual;
            // Going through the Device interface reaches the explicit message-based BeginSetDNS
            // rather than this overload.
            return ((Device)(this)).BeginSetDNS(inValue, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDNSResponse Device.EndSetDNS(System.IAsyncResult result) {
            // Completes the message-based call and returns the SetDNSResponse; the public
            // EndSetDNS calls this and returns nothing itself, though failures are still rethrown.
            return base.Channel.EndSetDNS(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetDNS(System.IAsyncResult result) {
            ((Device)(this)).EndSetDNS(result);
        }
        
        /// <summary>
        /// Unpacks the arguments in the order SetDNSAsync stores them: 0 FromDHCP, 1 SearchDomain,
        /// 2 DNSManual. A null element casts to a null array without error, while a swapped order
        /// would throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginSetDNS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            bool FromDHCP = ((bool)(inValues[0]));
            string[] SearchDomain = ((string[])(inValues[1]));
            IPAddress[] DNSManual = ((IPAddress[])(inValues[2]));
            return this.BeginSetDNS(FromDHCP, SearchDomain, DNSManual, callback, asyncState);
        }
        
        /// <summary>
        /// SetDNS yields no values, so after End has completed (and rethrown any failure) the
        /// adapter returns null instead of a results array.
        /// </summary>
        private object[] OnEndSetDNS(System.IAsyncResult result) {
            this.EndSetDNS(result);
            return null;
        }
        
        /// <summary>
        /// With a null results array there is nothing typed to expose, so this handler uses plain
        /// AsyncCompletedEventArgs.
        /// </summary>
        private void OnSetDNSCompleted(object state) {
            if ((this.SetDNSCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Handlers receive only Error, Cancelled and UserState; checking Error is the only
                // way to learn whether the change was accepted.
                this.SetDNSCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetDNSAsync(bool FromDHCP, string[] SearchDomain, IPAddress[] DNSManual) {
            // Null userState overload; the Completed handler receives null as UserState.
            this.SetDNSAsync(FromDHCP, SearchDomain, DNSManual, null);
        }
        
        /// <remarks/>
        public void SetDNSAsync(bool FromDHCP, string[] SearchDomain, IPAddress[] DNSManual, object userState) {
            // Cached begin, end and completion delegates for SetDNS, created only on the first
            // event-based call.
            if ((this.onBeginSetDNSDelegate == null)) {
                this.onBeginSetDNSDelegate = new BeginOperationDelegate(this.OnBeginSetDNS);
            }
            if ((this.onEndSetDNSDelegate == null)) {
                this.onEndSetDNSDelegate = new EndOperationDelegate(this.OnEndSetDNS);
            }
            if ((this.onSetDNSCompletedDelegate == null)) {
                this.onSetDNSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDNSCompleted);
            }
            // The order of this array defines the indexes OnBeginSetDNS reads. For example,
            // FromDHCP=true with both arrays null yields {true, null, null}, which unpacks without
            // error.
            base.InvokeAsync(this.onBeginSetDNSDelegate, new object[] {
                        FromDHCP,
                        SearchDomain,
                        DNSManual}, this.onEndSetDNSDelegate, this.onSetDNSCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public NTPInformation GetNTP() {
            // Blocking read of the device's NTP settings as an NTPInformation object.
            return base.Channel.GetNTP();
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNTP(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNTP(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public NTPInformation EndGetNTP(System.IAsyncResult result) {
            return base.Channel.EndGetNTP(result);
        }
        
        /// <summary>
        /// No arguments to unpack; GetNTPAsync passes null as inValues.
        /// </summary>
        private System.IAsyncResult OnBeginGetNTP(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetNTP(callback, asyncState);
        }
        
        /// <summary>
        /// Packs the single NTPInformation reply into the results array consumed by
        /// GetNTPCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetNTP(System.IAsyncResult result) {
            NTPInformation retVal = this.EndGetNTP(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetNTPCompleted only when a handler is attached, wrapping the InvokeAsync results
        /// in the typed args.
        /// </summary>
        private void OnGetNTPCompleted(object state) {
            if ((this.GetNTPCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetNTPCompleted(this, new GetNTPCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetNTPAsync() {
            this.GetNTPAsync(null);
        }
        
        /// <remarks/>
        public void GetNTPAsync(object userState) {
            if ((this.onBeginGetNTPDelegate == null)) {
                this.onBeginGetNTPDelegate = new BeginOperationDelegate(this.OnBeginGetNTP);
            }
            if ((this.onEndGetNTPDelegate == null)) {
                this.onEndGetNTPDelegate = new EndOperationDelegate(this.OnEndGetNTP);
            }
            if ((this.onGetNTPCompletedDelegate == null)) {
                this.onGetNTPCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNTPCompleted);
            }
            // Null argument array, as for every operation without inputs in this client.
            base.InvokeAsync(this.onBeginGetNTPDelegate, null, this.onEndGetNTPDelegate, this.onGetNTPCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetNTPResponse Device.SetNTP(SetNTPRequest request) {
            // Explicit message-based SetNTP, reached only through a Device-typed reference.
            return base.Channel.SetNTP(request);
        }
        
        /// <remarks/>
        public void SetNTP(bool FromDHCP, NetworkHost[] NTPManual) {
            // Wraps FromDHCP and the NTPManual host list into a SetNTPRequest; both are sent as
            // given.
            SetNTPRequest inValue = new SetNTPRequest();
            inValue.FromDHCP = FromDHCP;
            inValue.NTPManual = NTPManual;
            // Casting to Device reaches the explicit implementation; the void signature means
            // callers see only exceptions, not the response.
            OnvifServiceReferencesLatest.SetNTPResponse retVal = ((Device)(this)).SetNTP(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginSetNTP(SetNTPRequest request, System.AsyncCallback callback, object asyncState) {
            // Forwards the prepared SetNTPRequest to the channel's Begin method.
            return base.Channel.BeginSetNTP(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetNTP(bool FromDHCP, NetworkHost[] NTPManual, System.AsyncCallback callback, object asyncState) {
            // Builds the same request as the blocking SetNTP before starting the call
            // asynchronously.
            SetNTPRequest inValue = new SetNTPRequest();
            inValue.FromDHCP = FromDHCP;
            inValue.NTPManual = NTPManual;
            return ((Device)(this)).BeginSetNTP(inValue, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetNTPResponse Device.EndSetNTP(System.IAsyncResult result) {
            // Returns the SetNTPResponse to the public EndSetNTP, which does not pass it on but
            // still lets failures propagate.
            return base.Channel.EndSetNTP(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetNTP(System.IAsyncResult result) {
            ((Device)(this)).EndSetNTP(result);
        }
        
        /// <summary>
        /// Index 0 holds FromDHCP and index 1 holds NTPManual, matching the two-element array built
        /// in SetNTPAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetNTP(object[] inValues, System.AsyncCallback callback, object asyncState) {
            bool FromDHCP = ((bool)(inValues[0]));
            NetworkHost[] NTPManual = ((NetworkHost[])(inValues[1]));
            return this.BeginSetNTP(FromDHCP, NTPManual, callback, asyncState);
        }
        
        /// <summary>
        /// No result values, so null is returned once End has succeeded.
        /// </summary>
        private object[] OnEndSetNTP(System.IAsyncResult result) {
            this.EndSetNTP(result);
            return null;
        }
        
        /// <summary>
        /// Uses plain AsyncCompletedEventArgs because SetNTP has no result for handlers to read.
        /// </summary>
        private void OnSetNTPCompleted(object state) {
            if ((this.SetNTPCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetNTPCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetNTPAsync(bool FromDHCP, NetworkHost[] NTPManual) {
            this.SetNTPAsync(FromDHCP, NTPManual, null);
        }
        
        /// <remarks/>
        public void SetNTPAsync(bool FromDHCP, NetworkHost[] NTPManual, object userState) {
            // Delegates are cached per client instance, so repeated SetNTPAsync calls share them.
            if ((this.onBeginSetNTPDelegate == null)) {
                this.onBeginSetNTPDelegate = new BeginOperationDelegate(this.OnBeginSetNTP);
            }
            if ((this.onEndSetNTPDelegate == null)) {
                this.onEndSetNTPDelegate = new EndOperationDelegate(this.OnEndSetNTP);
            }
            if ((this.onSetNTPCompletedDelegate == null)) {
                this.onSetNTPCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetNTPCompleted);
            }
            // FromDHCP at 0 and NTPManual at 1; changing this order requires the same change in
            // OnBeginSetNTP.
            base.InvokeAsync(this.onBeginSetNTPDelegate, new object[] {
                        FromDHCP,
                        NTPManual}, this.onEndSetNTPDelegate, this.onSetNTPCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public DynamicDNSInformation GetDynamicDNS() {
            // Blocking read of the dynamic DNS settings.
            return base.Channel.GetDynamicDNS();
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDynamicDNS(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDynamicDNS(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DynamicDNSInformation EndGetDynamicDNS(System.IAsyncResult result) {
            return base.Channel.EndGetDynamicDNS(result);
        }
        
        /// <summary>
        /// inValues is ignored because the operation takes no arguments.
        /// </summary>
        private System.IAsyncResult OnBeginGetDynamicDNS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDynamicDNS(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the DynamicDNSInformation reply as the single element of the results array.
        /// </summary>
        private object[] OnEndGetDynamicDNS(System.IAsyncResult result) {
            DynamicDNSInformation retVal = this.EndGetDynamicDNS(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Typed completion args are created only when GetDynamicDNSCompleted has a subscriber.
        /// </summary>
        private void OnGetDynamicDNSCompleted(object state) {
            if ((this.GetDynamicDNSCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDynamicDNSCompleted(this, new GetDynamicDNSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetDynamicDNSAsync() {
            this.GetDynamicDNSAsync(null);
        }
        
        /// <remarks/>
        public void GetDynamicDNSAsync(object userState) {
            if ((this.onBeginGetDynamicDNSDelegate == null)) {
                this.onBeginGetDynamicDNSDelegate = new BeginOperationDelegate(this.OnBeginGetDynamicDNS);
            }
            if ((this.onEndGetDynamicDNSDelegate == null)) {
                this.onEndGetDynamicDNSDelegate = new EndOperationDelegate(this.OnEndGetDynamicDNS);
            }
            if ((this.onGetDynamicDNSCompletedDelegate == null)) {
                this.onGetDynamicDNSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDynamicDNSCompleted);
            }
            // No inputs, so the argument array is null.
            base.InvokeAsync(this.onBeginGetDynamicDNSDelegate, null, this.onEndGetDynamicDNSDelegate, this.onGetDynamicDNSCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDynamicDNSResponse Device.SetDynamicDNS(SetDynamicDNSRequest request) {
            // Explicit message-based SetDynamicDNS, used by the public overloads through a cast to
            // Device.
            return base.Channel.SetDynamicDNS(request);
        }
        
        /// <remarks/>
        public void SetDynamicDNS(DynamicDNSType Type, string Name, string TTL) {
            // Type, Name and TTL are copied into the request as given; TTL stays a string, and
            // this client does not parse or range-check it.
            SetDynamicDNSRequest inValue = new SetDynamicDNSRequest();
            inValue.Type = Type;
            inValue.Name = Name;
            inValue.TTL = TTL;
            // The cast selects the explicit overload; callers learn of failure only through
            // exceptions.
            OnvifServiceReferencesLatest.SetDynamicDNSResponse retVal = ((Device)(this)).SetDynamicDNS(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginSetDynamicDNS(SetDynamicDNSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDynamicDNS(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDynamicDNS(DynamicDNSType Type, string Name, string TTL, System.AsyncCallback callback, object asyncState) {
            // Same request construction as the blocking variant, then the asynchronous call starts
            // through the Device interface.
            SetDynamicDNSRequest inValue = new SetDynamicDNSRequest();
            inValue.Type = Type;
            inValue.Name = Name;
            inValue.TTL = TTL;
            return ((Device)(this)).BeginSetDynamicDNS(inValue, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDynamicDNSResponse Device.EndSetDynamicDNS(System.IAsyncResult result) {
            return base.Channel.EndSetDynamicDNS(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetDynamicDNS(System.IAsyncResult result) {
            ((Device)(this)).EndSetDynamicDNS(result);
        }
        
        /// <summary>
        /// Unpacks positions 0 Type, 1 Name, 2 TTL, the order SetDynamicDNSAsync uses.
        /// </summary>
        private System.IAsyncResult OnBeginSetDynamicDNS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes the enum value; an element of an unrelated type at index 0 would throw
            // InvalidCastException.
            DynamicDNSType Type = ((DynamicDNSType)(inValues[0]));
            string Name = ((string)(inValues[1]));
            string TTL = ((string)(inValues[2]));
            return this.BeginSetDynamicDNS(Type, Name, TTL, callback, asyncState);
        }
        
        /// <summary>
        /// The operation yields nothing, so the adapter returns null after End.
        /// </summary>
        private object[] OnEndSetDynamicDNS(System.IAsyncResult result) {
            this.EndSetDynamicDNS(result);
            return null;
        }
        
        /// <summary>
        /// Handlers get AsyncCompletedEventArgs with no Results, because the end adapter supplies
        /// none.
        /// </summary>
        private void OnSetDynamicDNSCompleted(object state) {
            if ((this.SetDynamicDNSCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetDynamicDNSCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetDynamicDNSAsync(DynamicDNSType Type, string Name, string TTL) {
            this.SetDynamicDNSAsync(Type, Name, TTL, null);
        }
        
        /// <remarks/>
        public void SetDynamicDNSAsync(DynamicDNSType Type, string Name, string TTL, object userState) {
            // Lazily builds and caches the SetDynamicDNS adapter delegates.
            if ((this.onBeginSetDynamicDNSDelegate == null)) {
                this.onBeginSetDynamicDNSDelegate = new BeginOperationDelegate(this.OnBeginSetDynamicDNS);
            }
            if ((this.onEndSetDynamicDNSDelegate == null)) {
                this.onEndSetDynamicDNSDelegate = new EndOperationDelegate(this.OnEndSetDynamicDNS);
            }
            if ((this.onSetDynamicDNSCompletedDelegate == null)) {
                this.onSetDynamicDNSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDynamicDNSCompleted);
            }
            // The array order here must match the indexes read in OnBeginSetDynamicDNS.
            base.InvokeAsync(this.onBeginSetDynamicDNSDelegate, new object[] {
                        Type,
                        Name,
                        TTL}, this.onEndSetDynamicDNSDelegate, this.onSetDynamicDNSCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNetworkInterfacesResponse Device.GetNetworkInterfaces(GetNetworkInterfacesRequest request) {
            // Explicit message-based form; GetNetworkInterfacesRequest carries no parameters.
            return base.Channel.GetNetworkInterfaces(request);
        }
        
        /// <remarks/>
        public NetworkInterface[] GetNetworkInterfaces() {
            // The request has no fields to set, but an instance is still needed because the
            // contract operation takes a message object.
            GetNetworkInterfacesRequest inValue = new GetNetworkInterfacesRequest();
            OnvifServiceReferencesLatest.GetNetworkInterfacesResponse retVal = ((Device)(this)).GetNetworkInterfaces(inValue);
            // Unwraps the response so callers get the NetworkInterface array directly; it is
            // returned exactly as deserialised, which may include null.
            return retVal.NetworkInterfaces;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginGetNetworkInterfaces(GetNetworkInterfacesRequest request, System.AsyncCallback callback, object asyncState) {
            // Forwards the empty request message to the channel's Begin method.
            return base.Channel.BeginGetNetworkInterfaces(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNetworkInterfaces(System.AsyncCallback callback, object asyncState) {
            // Creates the empty request internally so the public Begin needs only a callback and
            // state.
            GetNetworkInterfacesRequest inValue = new GetNetworkInterfacesRequest();
            return ((Device)(this)).BeginGetNetworkInterfaces(inValue, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNetworkInterfacesResponse Device.EndGetNetworkInterfaces(System.IAsyncResult result) {
            // Returns the full response message to the public EndGetNetworkInterfaces for
            // unwrapping.
            return base.Channel.EndGetNetworkInterfaces(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public NetworkInterface[] EndGetNetworkInterfaces(System.IAsyncResult result) {
            // Unwraps NetworkInterfaces from the response, mirroring what the blocking overload
            // does.
            OnvifServiceReferencesLatest.GetNetworkInterfacesResponse retVal = ((Device)(this)).EndGetNetworkInterfaces(result);
            return retVal.NetworkInterfaces;
        }
        
        /// <summary>
        /// No arguments to unpack; GetNetworkInterfacesAsync passes null as inValues.
        /// </summary>
        private System.IAsyncResult OnBeginGetNetworkInterfaces(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetNetworkInterfaces(callback, asyncState);
        }
        
        /// <summary>
        /// The interface array becomes the single element of the results array, so the returned
        /// object[] contains another array.
        /// </summary>
        private object[] OnEndGetNetworkInterfaces(System.IAsyncResult result) {
            NetworkInterface[] retVal = this.EndGetNetworkInterfaces(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes the nested results to GetNetworkInterfacesCompletedEventArgs only when a handler
        /// is attached.
        /// </summary>
        private void OnGetNetworkInterfacesCompleted(object state) {
            if ((this.GetNetworkInterfacesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetNetworkInterfacesCompleted(this, new GetNetworkInterfacesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetNetworkInterfacesAsync() {
            this.GetNetworkInterfacesAsync(null);
        }
        
        /// <remarks/>
        public void GetNetworkInterfacesAsync(object userState) {
            // First call builds the three adapter delegates; later calls reuse them.
            if ((this.onBeginGetNetworkInterfacesDelegate == null)) {
                this.onBeginGetNetworkInterfacesDelegate = new BeginOperationDelegate(this.OnBeginGetNetworkInterfaces);
            }
            if ((this.onEndGetNetworkInterfacesDelegate == null)) {
                this.onEndGetNetworkInterfacesDelegate = new EndOperationDelegate(this.OnEndGetNetworkInterfaces);
            }
            if ((this.onGetNetworkInterfacesCompletedDelegate == null)) {
                this.onGetNetworkInterfacesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNetworkInterfacesCompleted);
            }
            // Null argument array, because the operation has no inputs.
            base.InvokeAsync(this.onBeginGetNetworkInterfacesDelegate, null, this.onEndGetNetworkInterfacesDelegate, this.onGetNetworkInterfacesCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public bool SetNetworkInterfaces(string InterfaceToken, NetworkInterfaceSetConfiguration NetworkInterface) {
            // Sends InterfaceToken and the new configuration in one blocking call and returns the
            // device's boolean reply unchanged.
            return base.Channel.SetNetworkInterfaces(InterfaceToken, NetworkInterface);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetNetworkInterfaces(string InterfaceToken, NetworkInterfaceSetConfiguration NetworkInterface, System.AsyncCallback callback, object asyncState) {
            // Starts the same call asynchronously with both parameters passed straight to the
            // channel.
            return base.Channel.BeginSetNetworkInterfaces(InterfaceToken, NetworkInterface, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndSetNetworkInterfaces(System.IAsyncResult result) {
            // Completes the call started by BeginSetNetworkInterfaces and returns its boolean
            // reply, rethrowing any failure.
            return base.Channel.EndSetNetworkInterfaces(result);
        }
        
        /// <summary>
        /// Index 0 is InterfaceToken and index 1 is the configuration, the order
        /// SetNetworkInterfacesAsync uses.
        /// </summary>
        private System.IAsyncResult OnBeginSetNetworkInterfaces(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string InterfaceToken = ((string)(inValues[0]));
            NetworkInterfaceSetConfiguration NetworkInterface = ((NetworkInterfaceSetConfiguration)(inValues[1]));
            return this.BeginSetNetworkInterfaces(InterfaceToken, NetworkInterface, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the boolean reply into a one-element results array for the typed completion args.
        /// </summary>
        private object[] OnEndSetNetworkInterfaces(System.IAsyncResult result) {
            bool retVal = this.EndSetNetworkInterfaces(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetNetworkInterfacesCompleted with typed args so handlers can read the boolean
        /// reply through them.
        /// </summary>
        private void OnSetNetworkInterfacesCompleted(object state) {
            if ((this.SetNetworkInterfacesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetNetworkInterfacesCompleted(this, new SetNetworkInterfacesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetNetworkInterfacesAsync(string InterfaceToken, NetworkInterfaceSetConfiguration NetworkInterface) {
            // Null userState overload; the handler receives null as UserState.
            this.SetNetworkInterfacesAsync(InterfaceToken, NetworkInterface, null);
        }
        
        /// <remarks/>
        public void SetNetworkInterfacesAsync(string InterfaceToken, NetworkInterfaceSetConfiguration NetworkInterface, object userState) {
            // Delegates for this operation are created once and then reused for every
            // SetNetworkInterfacesAsync call on this client.
            if ((this.onBeginSetNetworkInterfacesDelegate == null)) {
                this.onBeginSetNetworkInterfacesDelegate = new BeginOperationDelegate(this.OnBeginSetNetworkInterfaces);
            }
            if ((this.onEndSetNetworkInterfacesDelegate == null)) {
                this.onEndSetNetworkInterfacesDelegate = new EndOperationDelegate(this.OnEndSetNetworkInterfaces);
            }
            if ((this.onSetNetworkInterfacesCompletedDelegate == null)) {
                this.onSetNetworkInterfacesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetNetworkInterfacesCompleted);
            }
            // Token first, configuration second; OnBeginSetNetworkInterfaces depends on this
            // order.
            base.InvokeAsync(this.onBeginSetNetworkInterfacesDelegate, new object[] {
                        InterfaceToken,
                        NetworkInterface}, this.onEndSetNetworkInterfacesDelegate, this.onSetNetworkInterfacesCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNetworkProtocolsResponse Device.GetNetworkProtocols(GetNetworkProtocolsRequest request) {
            // Explicit message-based GetNetworkProtocols, reached through a cast to Device.
            return base.Channel.GetNetworkProtocols(request);
        }
        
        /// <remarks/>
        public NetworkProtocol[] GetNetworkProtocols() {
            // An empty request message is still required by the message-based contract.
            GetNetworkProtocolsRequest inValue = new GetNetworkProtocolsRequest();
            OnvifServiceReferencesLatest.GetNetworkProtocolsResponse retVal = ((Device)(this)).GetNetworkProtocols(inValue);
            // Unwraps the NetworkProtocols array from the response and returns it as deserialised.
            return retVal.NetworkProtocols;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginGetNetworkProtocols(GetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState) {
            // Forwards the empty request to the channel's Begin method.
            return base.Channel.BeginGetNetworkProtocols(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNetworkProtocols(System.AsyncCallback callback, object asyncState) {
            // Builds the empty request internally, as the blocking overload does.
            GetNetworkProtocolsRequest inValue = new GetNetworkProtocolsRequest();
            return ((Device)(this)).BeginGetNetworkProtocols(inValue, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNetworkProtocolsResponse Device.EndGetNetworkProtocols(System.IAsyncResult result) {
            // Returns the full response message for the public EndGetNetworkProtocols to unwrap.
            return base.Channel.EndGetNetworkProtocols(result);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public NetworkProtocol[] EndGetNetworkProtocols(System.IAsyncResult result) {
            // Unwraps NetworkProtocols so asynchronous callers receive the same array type as
            // blocking callers.
            OnvifServiceReferencesLatest.GetNetworkProtocolsResponse retVal = ((Device)(this)).EndGetNetworkProtocols(result);
            return retVal.NetworkProtocols;
        }
        
        /// <summary>
        /// inValues is ignored because GetNetworkProtocols takes no arguments.
        /// </summary>
        private System.IAsyncResult OnBeginGetNetworkProtocols(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetNetworkProtocols(callback, asyncState);
        }
    }
}
