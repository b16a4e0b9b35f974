/*
 * Forwards Dot1X configuration, Dot11 capability, status and network-scan, CA certificate and
 * system-URI operations of the Device contract to a WCF channel, each in up to three call styles:
 * a blocking call, a Begin/End pair, and an event-based XxxAsync method. The blocking and
 * Begin/End members pass straight through to base.Channel. Some operations travel as
 * request/response message objects: an explicit Device member forwards the message, and a public
 * overload builds the request from plain arguments and unpacks the response. Each XxxAsync lazily
 * creates three delegates kept in per-operation fields and gives them to ClientBase.InvokeAsync.
 * InvokeAsync runs OnBeginXxx with the packed arguments, then OnEndXxx, then posts OnXxxCompleted,
 * which raises the matching Completed event.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    using System.Xml.Serialization;
    using System;
    using System.Xml;
    using System.ComponentModel;
    
    
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        /// <summary>
        /// Completion callback that InvokeAsync posts after OnEndLoadCACertificates has run. The
        /// state it receives is the InvokeAsyncCompletedEventArgs that InvokeAsync built, and that
        /// object carries any exception thrown by the End call.
        /// </summary>
        private void OnLoadCACertificatesCompleted(object state) {
            // With no subscribers the completion is dropped, so an error from the service call
            // goes unseen by anyone.
            if ((this.LoadCACertificatesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // The operation returns nothing, so e.Results is ignored and only error,
                // cancellation flag and the caller's userState reach the handler.
                this.LoadCACertificatesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload: a null userState means handlers cannot tell apart concurrent calls
        /// started this way.
        /// </summary>
        public void LoadCACertificatesAsync(Certificate[] CACertificate) {
            this.LoadCACertificatesAsync(CACertificate, null);
        }
        
        /// <summary>
        /// The three delegate fields are created on the first call and reused by every later call,
        /// so each LoadCACertificatesAsync call costs only the InvokeAsync dispatch.
        /// </summary>
        public void LoadCACertificatesAsync(Certificate[] CACertificate, object userState) {
            if ((this.onBeginLoadCACertificatesDelegate == null)) {
                this.onBeginLoadCACertificatesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginLoadCACertificates);
            }
            if ((this.onEndLoadCACertificatesDelegate == null)) {
                this.onEndLoadCACertificatesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndLoadCACertificates);
            }
            if ((this.onLoadCACertificatesCompletedDelegate == null)) {
                this.onLoadCACertificatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadCACertificatesCompleted);
            }
            // The certificate array is wrapped as element 0 of the argument array, which is the
            // position OnBeginLoadCACertificates reads it back from.
            base.InvokeAsync(this.onBeginLoadCACertificatesDelegate, new object[] {
                        CACertificate}, this.onEndLoadCACertificatesDelegate, this.onLoadCACertificatesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call. Any fault or communication error from the channel surfaces here as an
        /// exception, since nothing catches it.
        /// </summary>
        public void CreateDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration) {
            base.Channel.CreateDot1XConfiguration(Dot1XConfiguration);
        }
        
        /// <summary>
        /// Raw APM entry that goes straight to the channel. The EditorBrowsable Advanced attribute
        /// only hides it from some IntelliSense views; it stays callable.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDot1XConfiguration(Dot1XConfiguration, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginCreateDot1XConfiguration. Errors from the
        /// remote call are thrown here rather than from Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCreateDot1XConfiguration(System.IAsyncResult result) {
            base.Channel.EndCreateDot1XConfiguration(result);
        }
        
        /// <summary>
        /// Adapter in the BeginOperationDelegate shape that InvokeAsync needs. It unpacks the
        /// single argument and starts the channel call with InvokeAsync's own callback and state.
        /// </summary>
        private System.IAsyncResult OnBeginCreateDot1XConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The cast relies on CreateDot1XConfigurationAsync having put a Dot1XConfiguration at
            // index 0. A different order there would throw InvalidCastException here.
            Dot1XConfiguration Dot1XConfiguration = ((Dot1XConfiguration)(inValues[0]));
            return this.BeginCreateDot1XConfiguration(Dot1XConfiguration, callback, asyncState);
        }
        
        /// <summary>
        /// Returning null means the completed event args carry a null Results array. This is fine
        /// because OnCreateDot1XConfigurationCompleted never reads Results.
        /// </summary>
        private object[] OnEndCreateDot1XConfiguration(System.IAsyncResult result) {
            this.EndCreateDot1XConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Raises CreateDot1XConfigurationCompleted with plain AsyncCompletedEventArgs, because the
        /// operation has no result to hand on.
        /// </summary>
        private void OnCreateDot1XConfigurationCompleted(object state) {
            if ((this.CreateDot1XConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateDot1XConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void CreateDot1XConfigurationAsync(Dot1XConfiguration Dot1XConfiguration) {
            this.CreateDot1XConfigurationAsync(Dot1XConfiguration, null);
        }
        
        /// <summary>
        /// Uses its own three cached delegate fields, separate from those of other operations, so
        /// operations do not share callbacks.
        /// </summary>
        public void CreateDot1XConfigurationAsync(Dot1XConfiguration Dot1XConfiguration, object userState) {
            if ((this.onBeginCreateDot1XConfigurationDelegate == null)) {
                this.onBeginCreateDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginCreateDot1XConfiguration);
            }
            if ((this.onEndCreateDot1XConfigurationDelegate == null)) {
                this.onEndCreateDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndCreateDot1XConfiguration);
            }
            if ((this.onCreateDot1XConfigurationCompletedDelegate == null)) {
                this.onCreateDot1XConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDot1XConfigurationCompleted);
            }
            // InvokeAsync captures the current synchronization context, so the Completed event is
            // raised on the context that was current when this call was made.
            base.InvokeAsync(this.onBeginCreateDot1XConfigurationDelegate, new object[] {
                        Dot1XConfiguration}, this.onEndCreateDot1XConfigurationDelegate, this.onCreateDot1XConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same shape as CreateDot1XConfiguration: a single configuration argument and no return
        /// value, forwarded unchanged to the channel.
        /// </summary>
        public void SetDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration) {
            base.Channel.SetDot1XConfiguration(Dot1XConfiguration);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDot1XConfiguration(Dot1XConfiguration, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetDot1XConfiguration(System.IAsyncResult result) {
            base.Channel.EndSetDot1XConfiguration(result);
        }
        
        /// <summary>
        /// Reads back the configuration that SetDot1XConfigurationAsync stored at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginSetDot1XConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Dot1XConfiguration Dot1XConfiguration = ((Dot1XConfiguration)(inValues[0]));
            return this.BeginSetDot1XConfiguration(Dot1XConfiguration, callback, asyncState);
        }
        
        /// <summary>
        /// Calls End so that a remote fault becomes the Error of the completed event args, and
        /// returns null because there is no result.
        /// </summary>
        private object[] OnEndSetDot1XConfiguration(System.IAsyncResult result) {
            this.EndSetDot1XConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Passes only Error, Cancelled and UserState to subscribers, if there are any.
        /// </summary>
        private void OnSetDot1XConfigurationCompleted(object state) {
            if ((this.SetDot1XConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDot1XConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetDot1XConfigurationAsync(Dot1XConfiguration Dot1XConfiguration) {
            this.SetDot1XConfigurationAsync(Dot1XConfiguration, null);
        }
        
        /// <summary>
        /// Delegates are created on the first use and then shared by every later
        /// SetDot1XConfigurationAsync call on this client instance.
        /// </summary>
        public void SetDot1XConfigurationAsync(Dot1XConfiguration Dot1XConfiguration, object userState) {
            if ((this.onBeginSetDot1XConfigurationDelegate == null)) {
                this.onBeginSetDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetDot1XConfiguration);
            }
            if ((this.onEndSetDot1XConfigurationDelegate == null)) {
                this.onEndSetDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetDot1XConfiguration);
            }
            if ((this.onSetDot1XConfigurationCompletedDelegate == null)) {
                this.onSetDot1XConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDot1XConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetDot1XConfigurationDelegate, new object[] {
                        Dot1XConfiguration}, this.onEndSetDot1XConfigurationDelegate, this.onSetDot1XConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns the configuration the channel yields for the given token. Nothing here checks
        /// the token for null or empty.
        /// </summary>
        public Dot1XConfiguration GetDot1XConfiguration(string Dot1XConfigurationToken) {
            return base.Channel.GetDot1XConfiguration(Dot1XConfigurationToken);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDot1XConfiguration(string Dot1XConfigurationToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot1XConfiguration(Dot1XConfigurationToken, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Dot1XConfiguration EndGetDot1XConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetDot1XConfiguration(result);
        }
        
        /// <summary>
        /// Trace of a call: GetDot1XConfigurationAsync("t1", s) packs {"t1"}; this adapter casts
        /// element 0 back to the string "t1" and begins the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginGetDot1XConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Dot1XConfigurationToken = ((string)(inValues[0]));
            return this.BeginGetDot1XConfiguration(Dot1XConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// The single result is wrapped in a one-element array. That array becomes e.Results, which
        /// OnGetDot1XConfigurationCompleted passes into the typed event args.
        /// </summary>
        private object[] OnEndGetDot1XConfiguration(System.IAsyncResult result) {
            Dot1XConfiguration retVal = this.EndGetDot1XConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Unlike the void operations, this handler hands e.Results to
        /// GetDot1XConfigurationCompletedEventArgs so subscribers can reach the returned
        /// configuration.
        /// </summary>
        private void OnGetDot1XConfigurationCompleted(object state) {
            if ((this.GetDot1XConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDot1XConfigurationCompleted(this, new GetDot1XConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDot1XConfigurationAsync(string Dot1XConfigurationToken) {
            this.GetDot1XConfigurationAsync(Dot1XConfigurationToken, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other XxxAsync methods. The token is packed at index 0
        /// for OnBeginGetDot1XConfiguration.
        /// </summary>
        public void GetDot1XConfigurationAsync(string Dot1XConfigurationToken, object userState) {
            if ((this.onBeginGetDot1XConfigurationDelegate == null)) {
                this.onBeginGetDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDot1XConfiguration);
            }
            if ((this.onEndGetDot1XConfigurationDelegate == null)) {
                this.onEndGetDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDot1XConfiguration);
            }
            if ((this.onGetDot1XConfigurationCompletedDelegate == null)) {
                this.onGetDot1XConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDot1XConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetDot1XConfigurationDelegate, new object[] {
                        Dot1XConfigurationToken}, this.onEndGetDot1XConfigurationDelegate, this.onGetDot1XConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device implementation that passes the wrapped request message through. It is
        /// reachable only through a Device reference, so the public surface shows the unwrapped
        /// overload below.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDot1XConfigurationsResponse Device.GetDot1XConfigurations(GetDot1XConfigurationsRequest request) {
            return base.Channel.GetDot1XConfigurations(request);
        }
        
        /// <summary>
        /// Builds an empty request message, since the operation takes no arguments, and returns
        /// only the Dot1XConfiguration array from the response.
        /// </summary>
        public Dot1XConfiguration[] GetDot1XConfigurations() {
            GetDot1XConfigurationsRequest inValue = new GetDot1XConfigurationsRequest();
            // The cast to Device is needed to reach the explicitly implemented member. A plain
            // this.GetDot1XConfigurations call would bind to this public overload instead.
            GetDot1XConfigurationsResponse retVal = ((Device)(this)).GetDot1XConfigurations(inValue);
            return retVal.Dot1XConfiguration;
        }
        
        /// <summary>
        /// Explicit APM begin that sends the prepared request message to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginGetDot1XConfigurations(GetDot1XConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot1XConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public begin that needs no arguments. It creates a new empty request for each call and
        /// routes it through the explicit Device member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDot1XConfigurations(System.AsyncCallback callback, object asyncState) {
            GetDot1XConfigurationsRequest inValue = new GetDot1XConfigurationsRequest();
            return ((Device)(this)).BeginGetDot1XConfigurations(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit APM end that returns the whole response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDot1XConfigurationsResponse Device.EndGetDot1XConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetDot1XConfigurations(result);
        }
        
        /// <summary>
        /// Unwraps the response message so callers get just the configuration array. Errors from
        /// the remote call are thrown by the inner End.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Dot1XConfiguration[] EndGetDot1XConfigurations(System.IAsyncResult result) {
            GetDot1XConfigurationsResponse retVal = ((Device)(this)).EndGetDot1XConfigurations(result);
            return retVal.Dot1XConfiguration;
        }
        
        /// <summary>
        /// Ignores inValues. GetDot1XConfigurationsAsync passes null for them, so this adapter must
        /// not index the array.
        /// </summary>
        private System.IAsyncResult OnBeginGetDot1XConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDot1XConfigurations(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the array of configurations as a single element, so Results[0] is the array itself
        /// and not its first configuration.
        /// </summary>
        private object[] OnEndGetDot1XConfigurations(System.IAsyncResult result) {
            Dot1XConfiguration[] retVal = this.EndGetDot1XConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds GetDot1XConfigurationsCompletedEventArgs from e.Results, which holds the
        /// one-element array made by OnEndGetDot1XConfigurations.
        /// </summary>
        private void OnGetDot1XConfigurationsCompleted(object state) {
            if ((this.GetDot1XConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDot1XConfigurationsCompleted(this, new GetDot1XConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDot1XConfigurationsAsync() {
            this.GetDot1XConfigurationsAsync(null);
        }
        
        /// <summary>
        /// Has no operation arguments, so the only caller input is the optional userState.
        /// </summary>
        public void GetDot1XConfigurationsAsync(object userState) {
            if ((this.onBeginGetDot1XConfigurationsDelegate == null)) {
                this.onBeginGetDot1XConfigurationsDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDot1XConfigurations);
            }
            if ((this.onEndGetDot1XConfigurationsDelegate == null)) {
                this.onEndGetDot1XConfigurationsDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDot1XConfigurations);
            }
            if ((this.onGetDot1XConfigurationsCompletedDelegate == null)) {
                this.onGetDot1XConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDot1XConfigurationsCompleted);
            }
            // Passes null as the argument array. This works only because
            // OnBeginGetDot1XConfigurations never reads it.
            base.InvokeAsync(this.onBeginGetDot1XConfigurationsDelegate, null, this.onEndGetDot1XConfigurationsDelegate, this.onGetDot1XConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device member that forwards the delete request message. The response message it
        /// returns is dropped by the public wrappers.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteDot1XConfigurationResponse Device.DeleteDot1XConfiguration(DeleteDot1XConfigurationRequest request) {
            return base.Channel.DeleteDot1XConfiguration(request);
        }
        
        /// <summary>
        /// Puts the whole token array into a single request, so one call can name several
        /// configurations to delete. A null array is placed in the request as is.
        /// </summary>
        public void DeleteDot1XConfiguration(string[] Dot1XConfigurationToken) {
            DeleteDot1XConfigurationRequest inValue = new DeleteDot1XConfigurationRequest();
            // The array reference is stored, not copied, so changing it before the send completes
            // would change what is sent.
            inValue.Dot1XConfigurationToken = Dot1XConfigurationToken;
            ((Device)(this)).DeleteDot1XConfiguration(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginDeleteDot1XConfiguration(DeleteDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteDot1XConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public APM begin that wraps the token array in a request message and routes it through
        /// the explicit Device member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteDot1XConfiguration(string[] Dot1XConfigurationToken, System.AsyncCallback callback, object asyncState) {
            DeleteDot1XConfigurationRequest inValue = new DeleteDot1XConfigurationRequest();
            inValue.Dot1XConfigurationToken = Dot1XConfigurationToken;
            return ((Device)(this)).BeginDeleteDot1XConfiguration(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteDot1XConfigurationResponse Device.EndDeleteDot1XConfiguration(System.IAsyncResult result) {
            return base.Channel.EndDeleteDot1XConfiguration(result);
        }
        
        /// <summary>
        /// Calls the explicit End so that remote errors are still thrown, and discards the response
        /// object because the public signature returns void.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteDot1XConfiguration(System.IAsyncResult result) {
            ((Device)(this)).EndDeleteDot1XConfiguration(result);
        }
        
        /// <summary>
        /// Element 0 must be the string[] packed by DeleteDot1XConfigurationAsync. The whole array
        /// is one argument, not one token per element.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteDot1XConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Dot1XConfigurationToken = ((string[])(inValues[0]));
            return this.BeginDeleteDot1XConfiguration(Dot1XConfigurationToken, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the delete yields nothing for Completed subscribers.
        /// </summary>
        private object[] OnEndDeleteDot1XConfiguration(System.IAsyncResult result) {
            this.EndDeleteDot1XConfiguration(result);
            return null;
        }
        
        /// <summary>
        /// Reports only completion status; the response message returned by the explicit End member
        /// never reaches subscribers.
        /// </summary>
        private void OnDeleteDot1XConfigurationCompleted(object state) {
            if ((this.DeleteDot1XConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteDot1XConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteDot1XConfigurationAsync(string[] Dot1XConfigurationToken) {
            this.DeleteDot1XConfigurationAsync(Dot1XConfigurationToken, null);
        }
        
        /// <summary>
        /// The token array travels as one element of the argument array, so {tokens} has length 1
        /// whatever the number of tokens.
        /// </summary>
        public void DeleteDot1XConfigurationAsync(string[] Dot1XConfigurationToken, object userState) {
            if ((this.onBeginDeleteDot1XConfigurationDelegate == null)) {
                this.onBeginDeleteDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginDeleteDot1XConfiguration);
            }
            if ((this.onEndDeleteDot1XConfigurationDelegate == null)) {
                this.onEndDeleteDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndDeleteDot1XConfiguration);
            }
            if ((this.onDeleteDot1XConfigurationCompletedDelegate == null)) {
                this.onDeleteDot1XConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteDot1XConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteDot1XConfigurationDelegate, new object[] {
                        Dot1XConfigurationToken}, this.onEndDeleteDot1XConfigurationDelegate, this.onDeleteDot1XConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device member that forwards the capabilities request message unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDot11CapabilitiesResponse Device.GetDot11Capabilities(GetDot11CapabilitiesRequest request) {
            return base.Channel.GetDot11Capabilities(request);
        }
        
        /// <summary>
        /// Copies the caller's XmlElement array into the request's Any member and returns only
        /// Capabilities from the response. Passing null leaves Any null.
        /// </summary>
        public Dot11Capabilities GetDot11Capabilities(System.Xml.XmlElement[] Any) {
            GetDot11CapabilitiesRequest inValue = new GetDot11CapabilitiesRequest();
            inValue.Any = Any;
            GetDot11CapabilitiesResponse retVal = ((Device)(this)).GetDot11Capabilities(inValue);
            return retVal.Capabilities;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginGetDot11Capabilities(GetDot11CapabilitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot11Capabilities(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDot11Capabilities(System.Xml.XmlElement[] Any, System.AsyncCallback callback, object asyncState) {
            GetDot11CapabilitiesRequest inValue = new GetDot11CapabilitiesRequest();
            inValue.Any = Any;
            return ((Device)(this)).BeginGetDot11Capabilities(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDot11CapabilitiesResponse Device.EndGetDot11Capabilities(System.IAsyncResult result) {
            return base.Channel.EndGetDot11Capabilities(result);
        }
        
        /// <summary>
        /// Unwraps the response so APM and event-based callers get just the capabilities object.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Dot11Capabilities EndGetDot11Capabilities(System.IAsyncResult result) {
            GetDot11CapabilitiesResponse retVal = ((Device)(this)).EndGetDot11Capabilities(result);
            return retVal.Capabilities;
        }
        
        /// <summary>
        /// Casts index 0 back to XmlElement[], matching how GetDot11CapabilitiesAsync packed it. A
        /// null array survives the round trip as null.
        /// </summary>
        private System.IAsyncResult OnBeginGetDot11Capabilities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.XmlElement[] Any = ((System.Xml.XmlElement[])(inValues[0]));
            return this.BeginGetDot11Capabilities(Any, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the capabilities object as the single element of Results for the completed
        /// handler.
        /// </summary>
        private object[] OnEndGetDot11Capabilities(System.IAsyncResult result) {
            Dot11Capabilities retVal = this.EndGetDot11Capabilities(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Hands Results to GetDot11CapabilitiesCompletedEventArgs, so the capabilities reach
        /// subscribers along with any error.
        /// </summary>
        private void OnGetDot11CapabilitiesCompleted(object state) {
            if ((this.GetDot11CapabilitiesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDot11CapabilitiesCompleted(this, new GetDot11CapabilitiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDot11CapabilitiesAsync(System.Xml.XmlElement[] Any) {
            this.GetDot11CapabilitiesAsync(Any, null);
        }
        
        /// <summary>
        /// Lazily creates and caches this operation's three delegates, then dispatches with the Any
        /// array at index 0.
        /// </summary>
        public void GetDot11CapabilitiesAsync(System.Xml.XmlElement[] Any, object userState) {
            if ((this.onBeginGetDot11CapabilitiesDelegate == null)) {
                this.onBeginGetDot11CapabilitiesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDot11Capabilities);
            }
            if ((this.onEndGetDot11CapabilitiesDelegate == null)) {
                this.onEndGetDot11CapabilitiesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDot11Capabilities);
            }
            if ((this.onGetDot11CapabilitiesCompletedDelegate == null)) {
                this.onGetDot11CapabilitiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDot11CapabilitiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetDot11CapabilitiesDelegate, new object[] {
                        Any}, this.onEndGetDot11CapabilitiesDelegate, this.onGetDot11CapabilitiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Direct channel call with no message wrapper. The interface token goes to the service as
        /// given.
        /// </summary>
        public Dot11Status GetDot11Status(string InterfaceToken) {
            return base.Channel.GetDot11Status(InterfaceToken);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDot11Status(string InterfaceToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot11Status(InterfaceToken, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Dot11Status EndGetDot11Status(System.IAsyncResult result) {
            return base.Channel.EndGetDot11Status(result);
        }
        
        /// <summary>
        /// Reads back the interface token that GetDot11StatusAsync placed at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetDot11Status(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string InterfaceToken = ((string)(inValues[0]));
            return this.BeginGetDot11Status(InterfaceToken, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the status object in a one-element array so the completed handler can pass it on
        /// through Results.
        /// </summary>
        private object[] OnEndGetDot11Status(System.IAsyncResult result) {
            Dot11Status retVal = this.EndGetDot11Status(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetDot11StatusCompleted with typed args built from Results, but only when at
        /// least one handler is attached.
        /// </summary>
        private void OnGetDot11StatusCompleted(object state) {
            if ((this.GetDot11StatusCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDot11StatusCompleted(this, new GetDot11StatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDot11StatusAsync(string InterfaceToken) {
            this.GetDot11StatusAsync(InterfaceToken, null);
        }
        
        /// <summary>
        /// Delegates are cached in per-operation fields, so repeated status polls do not create new
        /// delegate objects.
        /// </summary>
        public void GetDot11StatusAsync(string InterfaceToken, object userState) {
            if ((this.onBeginGetDot11StatusDelegate == null)) {
                this.onBeginGetDot11StatusDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDot11Status);
            }
            if ((this.onEndGetDot11StatusDelegate == null)) {
                this.onEndGetDot11StatusDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDot11Status);
            }
            if ((this.onGetDot11StatusCompletedDelegate == null)) {
                this.onGetDot11StatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDot11StatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetDot11StatusDelegate, new object[] {
                        InterfaceToken}, this.onEndGetDot11StatusDelegate, this.onGetDot11StatusCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device member that passes the scan request message to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ScanAvailableDot11NetworksResponse Device.ScanAvailableDot11Networks(ScanAvailableDot11NetworksRequest request) {
            return base.Channel.ScanAvailableDot11Networks(request);
        }
        
        /// <summary>
        /// Wraps the interface token in a request message and returns only the Networks array from
        /// the response.
        /// </summary>
        public Dot11AvailableNetworks[] ScanAvailableDot11Networks(string InterfaceToken) {
            ScanAvailableDot11NetworksRequest inValue = new ScanAvailableDot11NetworksRequest();
            inValue.InterfaceToken = InterfaceToken;
            ScanAvailableDot11NetworksResponse retVal = ((Device)(this)).ScanAvailableDot11Networks(inValue);
            return retVal.Networks;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginScanAvailableDot11Networks(ScanAvailableDot11NetworksRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginScanAvailableDot11Networks(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request as the blocking scan and begins it through the explicit Device
        /// member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginScanAvailableDot11Networks(string InterfaceToken, System.AsyncCallback callback, object asyncState) {
            ScanAvailableDot11NetworksRequest inValue = new ScanAvailableDot11NetworksRequest();
            inValue.InterfaceToken = InterfaceToken;
            return ((Device)(this)).BeginScanAvailableDot11Networks(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ScanAvailableDot11NetworksResponse Device.EndScanAvailableDot11Networks(System.IAsyncResult result) {
            return base.Channel.EndScanAvailableDot11Networks(result);
        }
        
        /// <summary>
        /// Unwraps Networks from the response message. Remote errors are thrown by the inner
        /// explicit End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Dot11AvailableNetworks[] EndScanAvailableDot11Networks(System.IAsyncResult result) {
            ScanAvailableDot11NetworksResponse retVal = ((Device)(this)).EndScanAvailableDot11Networks(result);
            return retVal.Networks;
        }
        
        /// <summary>
        /// Casts index 0 to string, matching the single token packed by
        /// ScanAvailableDot11NetworksAsync.
        /// </summary>
        private System.IAsyncResult OnBeginScanAvailableDot11Networks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string InterfaceToken = ((string)(inValues[0]));
            return this.BeginScanAvailableDot11Networks(InterfaceToken, callback, asyncState);
        }
        
        /// <summary>
        /// The whole networks array becomes Results[0], not one entry per network.
        /// </summary>
        private object[] OnEndScanAvailableDot11Networks(System.IAsyncResult result) {
            Dot11AvailableNetworks[] retVal = this.EndScanAvailableDot11Networks(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes Results to ScanAvailableDot11NetworksCompletedEventArgs so subscribers receive
        /// the networks array.
        /// </summary>
        private void OnScanAvailableDot11NetworksCompleted(object state) {
            if ((this.ScanAvailableDot11NetworksCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.ScanAvailableDot11NetworksCompleted(this, new ScanAvailableDot11NetworksCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ScanAvailableDot11NetworksAsync(string InterfaceToken) {
            this.ScanAvailableDot11NetworksAsync(InterfaceToken, null);
        }
        
        /// <summary>
        /// Same lazy three-delegate setup as the other operations, with the interface token packed
        /// at index 0.
        /// </summary>
        public void ScanAvailableDot11NetworksAsync(string InterfaceToken, object userState) {
            if ((this.onBeginScanAvailableDot11NetworksDelegate == null)) {
                this.onBeginScanAvailableDot11NetworksDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginScanAvailableDot11Networks);
            }
            if ((this.onEndScanAvailableDot11NetworksDelegate == null)) {
                this.onEndScanAvailableDot11NetworksDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndScanAvailableDot11Networks);
            }
            if ((this.onScanAvailableDot11NetworksCompletedDelegate == null)) {
                this.onScanAvailableDot11NetworksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnScanAvailableDot11NetworksCompleted);
            }
            base.InvokeAsync(this.onBeginScanAvailableDot11NetworksDelegate, new object[] {
                        InterfaceToken}, this.onEndScanAvailableDot11NetworksDelegate, this.onScanAvailableDot11NetworksCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit Device member that forwards the system-URIs request message and returns the
        /// full response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSystemUrisResponse Device.GetSystemUris(GetSystemUrisRequest request) {
            return base.Channel.GetSystemUris(request);
        }
        
        /// <summary>
        /// Sends an empty request and spreads the response over the out parameters and the return
        /// value, so one response fills four caller-visible values.
        /// </summary>
        public SystemLogUri[] GetSystemUris(out string SupportInfoUri, out string SystemBackupUri, out GetSystemUrisResponseExtension Extension) {
            GetSystemUrisRequest inValue = new GetSystemUrisRequest();
            GetSystemUrisResponse retVal = ((Device)(this)).GetSystemUris(inValue);
            // Each out parameter is assigned straight from the response, so a member the response
            // leaves unset comes back as null.
            SupportInfoUri = retVal.SupportInfoUri;
            SystemBackupUri = retVal.SystemBackupUri;
            Extension = retVal.Extension;
            // The log URI array is the return value, while the support-info URI, backup URI and
            // extension come back through the out parameters.
            return retVal.SystemLogUris;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Device.BeginGetSystemUris(GetSystemUrisRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemUris(request, callback, asyncState);
        }
        
        /// <summary>
        /// Public APM begin that takes no operation arguments and sends a new empty request through
        /// the explicit Device member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemUris(System.AsyncCallback callback, object asyncState) {
            GetSystemUrisRequest inValue = new GetSystemUrisRequest();
            return ((Device)(this)).BeginGetSystemUris(inValue, callback, asyncState);
        }
    }
}
