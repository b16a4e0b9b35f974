/*
 * Client-side calls for a device service's access policy file and certificates: setting the
 * policy, creating, listing, deleting and uploading certificates, reading and setting certificate
 * status, obtaining PKCS#10 requests, and reading the client certificate mode. Most operations
 * come in three forms: a blocking call, a Begin/End pair on the IAsyncResult pattern, and an
 * event-based ...Async method. Where the contract uses request and response wrapper types, the
 * public overloads build the request, route it through an explicit interface member to
 * base.Channel, and return one field of the response. The ...Async methods create three delegates
 * per operation on first use, cache them in instance fields, and hand them to
 * ClientBase.InvokeAsync, which runs the begin adapter, then the end adapter, then posts the
 * completion handler that raises the matching Completed event.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    public partial class DeviceClient : System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>, OnvifServicesLatest.OnvifServiceReferencesLatest.Device {
        /// <summary>
        /// Starts the get-access-policy call with no inputs, so InvokeAsync gets null where other
        /// operations pass an argument array. The result is not returned here; it arrives later
        /// through OnGetAccessPolicyCompleted.
        /// </summary>
        public void GetAccessPolicyAsync(object userState) {
            // Each delegate is built only when its field is still null, so the first call creates
            // it and every later call reuses it.
            if ((this.onBeginGetAccessPolicyDelegate == null)) {
                this.onBeginGetAccessPolicyDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetAccessPolicy);
            }
            if ((this.onEndGetAccessPolicyDelegate == null)) {
                this.onEndGetAccessPolicyDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetAccessPolicy);
            }
            if ((this.onGetAccessPolicyCompletedDelegate == null)) {
                this.onGetAccessPolicyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessPolicyCompleted);
            }
            // InvokeAsync calls the begin delegate, then the end delegate when the exchange
            // finishes, then posts the completed callback with userState attached; exceptions from
            // the exchange reach the handler as an Error value instead of being thrown here.
            base.InvokeAsync(this.onBeginGetAccessPolicyDelegate, null, this.onEndGetAccessPolicyDelegate, this.onGetAccessPolicyCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking call that passes the policy file straight to the channel with no request
        /// wrapper; a service fault surfaces as an exception from this call.
        /// </summary>
        public void SetAccessPolicy(OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData PolicyFile) {
            base.Channel.SetAccessPolicy(PolicyFile);
        }

        /// <summary>
        /// Begin half of the IAsyncResult pair; the returned IAsyncResult must be passed to
        /// EndSetAccessPolicy to finish the call and see any failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAccessPolicy(OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData PolicyFile, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAccessPolicy(PolicyFile, callback, asyncState);
        }

        /// <summary>
        /// Finishes a call started by BeginSetAccessPolicy. There is no return value, so this only
        /// completes the exchange and rethrows a failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetAccessPolicy(System.IAsyncResult result) {
            base.Channel.EndSetAccessPolicy(result);
        }

        /// <summary>
        /// Adapter that InvokeAsync calls with the array built in SetAccessPolicyAsync; index 0
        /// holds the policy file, so the array there and the index here must stay in step.
        /// </summary>
        private System.IAsyncResult OnBeginSetAccessPolicy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData PolicyFile = ((OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData)(inValues[0]));
            return this.BeginSetAccessPolicy(PolicyFile, callback, asyncState);
        }

        /// <summary>
        /// The operation has no result, so null is returned; the Completed handler therefore builds
        /// plain AsyncCompletedEventArgs with no Results.
        /// </summary>
        private object[] OnEndSetAccessPolicy(System.IAsyncResult result) {
            this.EndSetAccessPolicy(result);
            return null;
        }

        /// <summary>
        /// Runs once InvokeAsync has finished the call. With no subscriber the outcome, including
        /// any error, is dropped; otherwise the ClientBase arguments are copied into
        /// AsyncCompletedEventArgs so handlers see Error, Cancelled and UserState.
        /// </summary>
        private void OnSetAccessPolicyCompleted(object state) {
            if ((this.SetAccessPolicyCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetAccessPolicyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null userState, so handlers receive no token to tell overlapping calls
        /// apart.
        /// </summary>
        public void SetAccessPolicyAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData PolicyFile) {
            this.SetAccessPolicyAsync(PolicyFile, null);
        }

        /// <summary>
        /// The policy file goes into a one-element argument array that OnBeginSetAccessPolicy reads
        /// back at index 0.
        /// </summary>
        public void SetAccessPolicyAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData PolicyFile, object userState) {
            // All three delegates must be set before InvokeAsync runs, because it calls the begin,
            // end and completed steps in that order.
            if ((this.onBeginSetAccessPolicyDelegate == null)) {
                this.onBeginSetAccessPolicyDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginSetAccessPolicy);
            }
            if ((this.onEndSetAccessPolicyDelegate == null)) {
                this.onEndSetAccessPolicyDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndSetAccessPolicy);
            }
            if ((this.onSetAccessPolicyCompletedDelegate == null)) {
                this.onSetAccessPolicyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAccessPolicyCompleted);
            }
            base.InvokeAsync(this.onBeginSetAccessPolicyDelegate, new object[] {
                        PolicyFile}, this.onEndSetAccessPolicyDelegate, this.onSetAccessPolicyCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit interface member that works on the wrapper types. It is reached only through a
        /// Device reference, which is why the public overloads cast this before calling it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.CreateCertificate(OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateRequest request) {
            return base.Channel.CreateCertificate(request);
        }

        /// <summary>
        /// Copies the four arguments into a CreateCertificateRequest, sends it, and returns the
        /// NvtCertificate member of the response. The ID, subject and the validity window from
        /// ValidNotBefore to ValidNotAfter all travel in that one request.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate CreateCertificate(string CertificateID, string Subject, System.DateTime ValidNotBefore, System.DateTime ValidNotAfter) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateRequest();
            inValue.CertificateID = CertificateID;
            inValue.Subject = Subject;
            inValue.ValidNotBefore = ValidNotBefore;
            inValue.ValidNotAfter = ValidNotAfter;
            // The cast is required: the wrapper-taking CreateCertificate is an explicit interface
            // implementation, so it cannot be called through the class type.
            OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).CreateCertificate(inValue);
            return retVal.NvtCertificate;
        }

        /// <summary>
        /// Forwards the wrapped request to the channel unchanged; the public Begin overload below
        /// builds that request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginCreateCertificate(OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateCertificate(request, callback, asyncState);
        }

        /// <summary>
        /// Builds the same request wrapper as the blocking overload and starts the call. Finish it
        /// with the public EndCreateCertificate, which unwraps the certificate.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateCertificate(string CertificateID, string Subject, System.DateTime ValidNotBefore, System.DateTime ValidNotAfter, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateRequest();
            inValue.CertificateID = CertificateID;
            inValue.Subject = Subject;
            inValue.ValidNotBefore = ValidNotBefore;
            inValue.ValidNotAfter = ValidNotAfter;
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginCreateCertificate(inValue, callback, asyncState);
        }

        /// <summary>
        /// Returns the whole response wrapper; the public EndCreateCertificate unwraps it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndCreateCertificate(System.IAsyncResult result) {
            return base.Channel.EndCreateCertificate(result);
        }

        /// <summary>
        /// Ends the call through the explicit member and returns only NvtCertificate; a failed
        /// exchange is rethrown here rather than at Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate EndCreateCertificate(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndCreateCertificate(result);
            return retVal.NvtCertificate;
        }

        /// <summary>
        /// Reads the arguments by position: 0 is the ID, 1 the subject, 2 and 3 the validity
        /// bounds. The DateTime values were boxed into the object array, so these casts unbox them.
        /// If CreateCertificateAsync swapped its last two entries, both casts would still succeed
        /// and the bounds would be exchanged without any error.
        /// </summary>
        private System.IAsyncResult OnBeginCreateCertificate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string CertificateID = ((string)(inValues[0]));
            string Subject = ((string)(inValues[1]));
            System.DateTime ValidNotBefore = ((System.DateTime)(inValues[2]));
            System.DateTime ValidNotAfter = ((System.DateTime)(inValues[3]));
            return this.BeginCreateCertificate(CertificateID, Subject, ValidNotBefore, ValidNotAfter, callback, asyncState);
        }

        /// <summary>
        /// Wraps the single certificate in a one-element array, which ClientBase passes to the
        /// Completed handler as e.Results.
        /// </summary>
        private object[] OnEndCreateCertificate(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate retVal = this.EndCreateCertificate(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Forwards e.Results into CreateCertificateCompletedEventArgs so subscribers can read the
        /// created certificate; an error is carried in e.Error instead of a result.
        /// </summary>
        private void OnCreateCertificateCompleted(object state) {
            if ((this.CreateCertificateCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateCertificateCompleted(this, new OnvifServicesLatest.OnvifServiceReferencesLatest.CreateCertificateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with a null userState token.
        /// </summary>
        public void CreateCertificateAsync(string CertificateID, string Subject, System.DateTime ValidNotBefore, System.DateTime ValidNotAfter) {
            this.CreateCertificateAsync(CertificateID, Subject, ValidNotBefore, ValidNotAfter, null);
        }

        /// <summary>
        /// Event-based form. Its order of values in the argument array defines the indices
        /// OnBeginCreateCertificate reads.
        /// </summary>
        public void CreateCertificateAsync(string CertificateID, string Subject, System.DateTime ValidNotBefore, System.DateTime ValidNotAfter, object userState) {
            if ((this.onBeginCreateCertificateDelegate == null)) {
                this.onBeginCreateCertificateDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginCreateCertificate);
            }
            if ((this.onEndCreateCertificateDelegate == null)) {
                this.onEndCreateCertificateDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndCreateCertificate);
            }
            if ((this.onCreateCertificateCompletedDelegate == null)) {
                this.onCreateCertificateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateCertificateCompleted);
            }
            // Array order is ID, subject, not-before, not-after, which matches indices 0 to 3 in
            // OnBeginCreateCertificate.
            base.InvokeAsync(this.onBeginCreateCertificateDelegate, new object[] {
                        CertificateID,
                        Subject,
                        ValidNotBefore,
                        ValidNotAfter}, this.onEndCreateCertificateDelegate, this.onCreateCertificateCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit member that takes and returns the wrapper types for listing certificates.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.GetCertificates(OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesRequest request) {
            return base.Channel.GetCertificates(request);
        }

        /// <summary>
        /// The operation has no inputs, so an empty request wrapper is sent; the result is the
        /// NvtCertificate array taken from the response.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate[] GetCertificates() {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesRequest();
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).GetCertificates(inValue);
            return retVal.NvtCertificate;
        }

        /// <summary>
        /// Starts the list call on the channel with the wrapped request and the caller's callback
        /// and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginGetCertificates(OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCertificates(request, callback, asyncState);
        }

        /// <summary>
        /// Begin form without parameters; it builds the empty request itself and routes it through
        /// the explicit member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCertificates(System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesRequest();
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginGetCertificates(inValue, callback, asyncState);
        }

        /// <summary>
        /// Returns the full response; the public EndGetCertificates reads the array from it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndGetCertificates(System.IAsyncResult result) {
            return base.Channel.EndGetCertificates(result);
        }

        /// <summary>
        /// Ends a call started by BeginGetCertificates and returns the certificate array; failures
        /// are rethrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate[] EndGetCertificates(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndGetCertificates(result);
            return retVal.NvtCertificate;
        }

        /// <summary>
        /// The argument array is not read, matching GetCertificatesAsync, which passes null for it.
        /// </summary>
        private System.IAsyncResult OnBeginGetCertificates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetCertificates(callback, asyncState);
        }

        /// <summary>
        /// The whole certificate array takes a single slot, so Results always has length 1; three
        /// certificates, for example, give Results holding one Certificate[3].
        /// </summary>
        private object[] OnEndGetCertificates(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate[] retVal = this.EndGetCertificates(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Subscribers get the certificate array through GetCertificatesCompletedEventArgs built
        /// from e.Results; with no subscriber the array is dropped.
        /// </summary>
        private void OnGetCertificatesCompleted(object state) {
            if ((this.GetCertificatesCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCertificatesCompleted(this, new OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with a null userState token.
        /// </summary>
        public void GetCertificatesAsync() {
            this.GetCertificatesAsync(null);
        }

        /// <summary>
        /// No arguments exist, so null goes to InvokeAsync in place of an argument array.
        /// </summary>
        public void GetCertificatesAsync(object userState) {
            if ((this.onBeginGetCertificatesDelegate == null)) {
                this.onBeginGetCertificatesDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetCertificates);
            }
            if ((this.onEndGetCertificatesDelegate == null)) {
                this.onEndGetCertificatesDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetCertificates);
            }
            if ((this.onGetCertificatesCompletedDelegate == null)) {
                this.onGetCertificatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCertificatesCompleted);
            }
            // The completed callback is posted only after OnEndGetCertificates has produced the
            // one-element Results array.
            base.InvokeAsync(this.onBeginGetCertificatesDelegate, null, this.onEndGetCertificatesDelegate, this.onGetCertificatesCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit member for reading certificate status, working on the wrapper types.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.GetCertificatesStatus(OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusRequest request) {
            return base.Channel.GetCertificatesStatus(request);
        }

        /// <summary>
        /// Sends an empty request and returns the CertificateStatus array from the response.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.CertificateStatus[] GetCertificatesStatus() {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusRequest();
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).GetCertificatesStatus(inValue);
            return retVal.CertificateStatus;
        }

        /// <summary>
        /// Forwards the wrapped status request to the channel's Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginGetCertificatesStatus(OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCertificatesStatus(request, callback, asyncState);
        }

        /// <summary>
        /// Parameterless Begin form; it builds the empty request and routes it through the explicit
        /// member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCertificatesStatus(System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusRequest();
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginGetCertificatesStatus(inValue, callback, asyncState);
        }

        /// <summary>
        /// Returns the full response wrapper for the status call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndGetCertificatesStatus(System.IAsyncResult result) {
            return base.Channel.EndGetCertificatesStatus(result);
        }

        /// <summary>
        /// Ends the status call and unwraps the CertificateStatus array; failures surface here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.CertificateStatus[] EndGetCertificatesStatus(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndGetCertificatesStatus(result);
            return retVal.CertificateStatus;
        }

        /// <summary>
        /// Ignores the argument array, since GetCertificatesStatusAsync passes null.
        /// </summary>
        private System.IAsyncResult OnBeginGetCertificatesStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetCertificatesStatus(callback, asyncState);
        }

        /// <summary>
        /// Places the status array in one slot, so e.Results holds exactly one element regardless
        /// of how many statuses came back.
        /// </summary>
        private object[] OnEndGetCertificatesStatus(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.CertificateStatus[] retVal = this.EndGetCertificatesStatus(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Builds GetCertificatesStatusCompletedEventArgs from e.Results so handlers read the
        /// status array; nothing is raised without subscribers.
        /// </summary>
        private void OnGetCertificatesStatusCompleted(object state) {
            if ((this.GetCertificatesStatusCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCertificatesStatusCompleted(this, new OnvifServicesLatest.OnvifServiceReferencesLatest.GetCertificatesStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with a null userState token.
        /// </summary>
        public void GetCertificatesStatusAsync() {
            this.GetCertificatesStatusAsync(null);
        }

        /// <summary>
        /// Event-based status read; like the other no-input operations it sends null as the
        /// argument array.
        /// </summary>
        public void GetCertificatesStatusAsync(object userState) {
            if ((this.onBeginGetCertificatesStatusDelegate == null)) {
                this.onBeginGetCertificatesStatusDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetCertificatesStatus);
            }
            if ((this.onEndGetCertificatesStatusDelegate == null)) {
                this.onEndGetCertificatesStatusDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetCertificatesStatus);
            }
            if ((this.onGetCertificatesStatusCompletedDelegate == null)) {
                this.onGetCertificatesStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCertificatesStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetCertificatesStatusDelegate, null, this.onEndGetCertificatesStatusDelegate, this.onGetCertificatesStatusCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit member for setting certificate status through the wrapper types.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.SetCertificatesStatusResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.SetCertificatesStatus(OnvifServicesLatest.OnvifServiceReferencesLatest.SetCertificatesStatusRequest request) {
            return base.Channel.SetCertificatesStatus(request);
        }

        /// <summary>
        /// Wraps the status array in a request and sends it. The method returns nothing, so success
        /// is shown only by returning without an exception.
        /// </summary>
        public void SetCertificatesStatus(OnvifServicesLatest.OnvifServiceReferencesLatest.CertificateStatus[] CertificateStatus) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.SetCertificatesStatusRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.SetCertificatesStatusRequest();
            inValue.CertificateStatus = CertificateStatus;
            OnvifServicesLatest.OnvifServiceReferencesLatest.SetCertificatesStatusResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).SetCertificatesStatus(inValue);
        }

        /// <summary>
        /// Forwards the wrapped status update to the channel's Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginSetCertificatesStatus(OnvifServicesLatest.OnvifServiceReferencesLatest.SetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetCertificatesStatus(request, callback, asyncState);
        }

        /// <summary>
        /// Builds the request from the status array and starts the call through the explicit
        /// member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetCertificatesStatus(OnvifServicesLatest.OnvifServiceReferencesLatest.CertificateStatus[] CertificateStatus, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.SetCertificatesStatusRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.SetCertificatesStatusRequest();
            inValue.CertificateStatus = CertificateStatus;
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginSetCertificatesStatus(inValue, callback, asyncState);
        }

        /// <summary>
        /// Returns the response wrapper of the status update.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.SetCertificatesStatusResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndSetCertificatesStatus(System.IAsyncResult result) {
            return base.Channel.EndSetCertificatesStatus(result);
        }

        /// <summary>
        /// Ends the status update through the explicit member; nothing is returned, but a failed
        /// exchange is rethrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetCertificatesStatus(System.IAsyncResult result) {
            ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndSetCertificatesStatus(result);
        }

        /// <summary>
        /// Takes the status array from index 0, where SetCertificatesStatusAsync placed it.
        /// </summary>
        private System.IAsyncResult OnBeginSetCertificatesStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.CertificateStatus[] CertificateStatus = ((OnvifServicesLatest.OnvifServiceReferencesLatest.CertificateStatus[])(inValues[0]));
            return this.BeginSetCertificatesStatus(CertificateStatus, callback, asyncState);
        }

        /// <summary>
        /// No result exists, so null is returned and the Completed event carries no Results.
        /// </summary>
        private object[] OnEndSetCertificatesStatus(System.IAsyncResult result) {
            this.EndSetCertificatesStatus(result);
            return null;
        }

        /// <summary>
        /// Raises SetCertificatesStatusCompleted with plain AsyncCompletedEventArgs, since there is
        /// no result to pass on.
        /// </summary>
        private void OnSetCertificatesStatusCompleted(object state) {
            if ((this.SetCertificatesStatusCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetCertificatesStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with a null userState token.
        /// </summary>
        public void SetCertificatesStatusAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.CertificateStatus[] CertificateStatus) {
            this.SetCertificatesStatusAsync(CertificateStatus, null);
        }

        /// <summary>
        /// The status array goes into a one-element argument array, read back at index 0 by
        /// OnBeginSetCertificatesStatus.
        /// </summary>
        public void SetCertificatesStatusAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.CertificateStatus[] CertificateStatus, object userState) {
            if ((this.onBeginSetCertificatesStatusDelegate == null)) {
                this.onBeginSetCertificatesStatusDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginSetCertificatesStatus);
            }
            if ((this.onEndSetCertificatesStatusDelegate == null)) {
                this.onEndSetCertificatesStatusDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndSetCertificatesStatus);
            }
            if ((this.onSetCertificatesStatusCompletedDelegate == null)) {
                this.onSetCertificatesStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCertificatesStatusCompleted);
            }
            base.InvokeAsync(this.onBeginSetCertificatesStatusDelegate, new object[] {
                        CertificateStatus}, this.onEndSetCertificatesStatusDelegate, this.onSetCertificatesStatusCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit member for deleting certificates through the wrapper types.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.DeleteCertificatesResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.DeleteCertificates(OnvifServicesLatest.OnvifServiceReferencesLatest.DeleteCertificatesRequest request) {
            return base.Channel.DeleteCertificates(request);
        }

        /// <summary>
        /// Puts the ID array into one request, so all the listed certificates are named in a single
        /// exchange; the array is not checked here before sending.
        /// </summary>
        public void DeleteCertificates(string[] CertificateID) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.DeleteCertificatesRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.DeleteCertificatesRequest();
            inValue.CertificateID = CertificateID;
            OnvifServicesLatest.OnvifServiceReferencesLatest.DeleteCertificatesResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).DeleteCertificates(inValue);
        }

        /// <summary>
        /// Forwards the wrapped delete request to the channel's Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginDeleteCertificates(OnvifServicesLatest.OnvifServiceReferencesLatest.DeleteCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteCertificates(request, callback, asyncState);
        }

        /// <summary>
        /// Builds the delete request from the ID array and starts the call through the explicit
        /// member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteCertificates(string[] CertificateID, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.DeleteCertificatesRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.DeleteCertificatesRequest();
            inValue.CertificateID = CertificateID;
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginDeleteCertificates(inValue, callback, asyncState);
        }

        /// <summary>
        /// Returns the response wrapper of the delete call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.DeleteCertificatesResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndDeleteCertificates(System.IAsyncResult result) {
            return base.Channel.EndDeleteCertificates(result);
        }

        /// <summary>
        /// Ends the delete call; nothing is returned, and a failure is rethrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteCertificates(System.IAsyncResult result) {
            ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndDeleteCertificates(result);
        }

        /// <summary>
        /// Reads the ID array from index 0 of the array built by DeleteCertificatesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteCertificates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] CertificateID = ((string[])(inValues[0]));
            return this.BeginDeleteCertificates(CertificateID, callback, asyncState);
        }

        /// <summary>
        /// Returns null because deletion yields no result.
        /// </summary>
        private object[] OnEndDeleteCertificates(System.IAsyncResult result) {
            this.EndDeleteCertificates(result);
            return null;
        }

        /// <summary>
        /// Raises DeleteCertificatesCompleted with Error, Cancelled and UserState only; with no
        /// subscriber an error goes unseen.
        /// </summary>
        private void OnDeleteCertificatesCompleted(object state) {
            if ((this.DeleteCertificatesCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteCertificatesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with a null userState token.
        /// </summary>
        public void DeleteCertificatesAsync(string[] CertificateID) {
            this.DeleteCertificatesAsync(CertificateID, null);
        }

        /// <summary>
        /// Event-based delete; the ID array is the sole element of the argument array.
        /// </summary>
        public void DeleteCertificatesAsync(string[] CertificateID, object userState) {
            if ((this.onBeginDeleteCertificatesDelegate == null)) {
                this.onBeginDeleteCertificatesDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginDeleteCertificates);
            }
            if ((this.onEndDeleteCertificatesDelegate == null)) {
                this.onEndDeleteCertificatesDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndDeleteCertificates);
            }
            if ((this.onDeleteCertificatesCompletedDelegate == null)) {
                this.onDeleteCertificatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteCertificatesCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteCertificatesDelegate, new object[] {
                        CertificateID}, this.onEndDeleteCertificatesDelegate, this.onDeleteCertificatesCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit member for requesting a PKCS#10 request through the wrapper types.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.GetPkcs10Request(OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestRequest request) {
            return base.Channel.GetPkcs10Request(request);
        }

        /// <summary>
        /// Copies ID, subject and attribute data into a request and returns the Pkcs10Request
        /// binary data from the response.
        /// </summary>
        public OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData GetPkcs10Request(string CertificateID, string Subject, OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData Attributes) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestRequest();
            inValue.CertificateID = CertificateID;
            inValue.Subject = Subject;
            inValue.Attributes = Attributes;
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).GetPkcs10Request(inValue);
            return retVal.Pkcs10Request;
        }

        /// <summary>
        /// Forwards the wrapped PKCS#10 request to the channel's Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginGetPkcs10Request(OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPkcs10Request(request, callback, asyncState);
        }

        /// <summary>
        /// Builds the same request as the blocking overload and starts the call through the
        /// explicit member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPkcs10Request(string CertificateID, string Subject, OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData Attributes, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestRequest();
            inValue.CertificateID = CertificateID;
            inValue.Subject = Subject;
            inValue.Attributes = Attributes;
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginGetPkcs10Request(inValue, callback, asyncState);
        }

        /// <summary>
        /// Returns the response wrapper of the PKCS#10 call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndGetPkcs10Request(System.IAsyncResult result) {
            return base.Channel.EndGetPkcs10Request(result);
        }

        /// <summary>
        /// Ends the call and returns the Pkcs10Request binary data; failures are rethrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData EndGetPkcs10Request(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndGetPkcs10Request(result);
            return retVal.Pkcs10Request;
        }

        /// <summary>
        /// Reads by position: 0 the ID, 1 the subject, 2 the attribute data, in the order
        /// GetPkcs10RequestAsync builds the array.
        /// </summary>
        private System.IAsyncResult OnBeginGetPkcs10Request(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string CertificateID = ((string)(inValues[0]));
            string Subject = ((string)(inValues[1]));
            OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData Attributes = ((OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData)(inValues[2]));
            return this.BeginGetPkcs10Request(CertificateID, Subject, Attributes, callback, asyncState);
        }

        /// <summary>
        /// Wraps the returned binary data in a one-element Results array.
        /// </summary>
        private object[] OnEndGetPkcs10Request(System.IAsyncResult result) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData retVal = this.EndGetPkcs10Request(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Builds GetPkcs10RequestCompletedEventArgs from e.Results so handlers receive the binary
        /// data.
        /// </summary>
        private void OnGetPkcs10RequestCompleted(object state) {
            if ((this.GetPkcs10RequestCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPkcs10RequestCompleted(this, new OnvifServicesLatest.OnvifServiceReferencesLatest.GetPkcs10RequestCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with a null userState token.
        /// </summary>
        public void GetPkcs10RequestAsync(string CertificateID, string Subject, OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData Attributes) {
            this.GetPkcs10RequestAsync(CertificateID, Subject, Attributes, null);
        }

        public void GetPkcs10RequestAsync(string CertificateID, string Subject, OnvifServicesLatest.OnvifServiceReferencesLatest.BinaryData Attributes, object userState) {
            if ((this.onBeginGetPkcs10RequestDelegate == null)) {
                this.onBeginGetPkcs10RequestDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginGetPkcs10Request);
            }
            if ((this.onEndGetPkcs10RequestDelegate == null)) {
                this.onEndGetPkcs10RequestDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndGetPkcs10Request);
            }
            if ((this.onGetPkcs10RequestCompletedDelegate == null)) {
                this.onGetPkcs10RequestCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPkcs10RequestCompleted);
            }
            // Array order ID, subject, attributes must match indices 0 to 2 in
            // OnBeginGetPkcs10Request.
            base.InvokeAsync(this.onBeginGetPkcs10RequestDelegate, new object[] {
                        CertificateID,
                        Subject,
                        Attributes}, this.onEndGetPkcs10RequestDelegate, this.onGetPkcs10RequestCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit member for uploading certificates through the wrapper types.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.LoadCertificatesResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.LoadCertificates(OnvifServicesLatest.OnvifServiceReferencesLatest.LoadCertificatesRequest request) {
            return base.Channel.LoadCertificates(request);
        }

        /// <summary>
        /// Sends the certificate array in one request. The request member is spelled
        /// NVTCertificate, while the create and list responses use NvtCertificate.
        /// </summary>
        public void LoadCertificates(OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate[] NVTCertificate) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.LoadCertificatesRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.LoadCertificatesRequest();
            inValue.NVTCertificate = NVTCertificate;
            OnvifServicesLatest.OnvifServiceReferencesLatest.LoadCertificatesResponse retVal = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).LoadCertificates(inValue);
        }

        /// <summary>
        /// Forwards the wrapped upload request to the channel's Begin method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OnvifServicesLatest.OnvifServiceReferencesLatest.Device.BeginLoadCertificates(OnvifServicesLatest.OnvifServiceReferencesLatest.LoadCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadCertificates(request, callback, asyncState);
        }

        /// <summary>
        /// Builds the upload request from the certificate array and starts the call through the
        /// explicit member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadCertificates(OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate[] NVTCertificate, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.LoadCertificatesRequest inValue = new OnvifServicesLatest.OnvifServiceReferencesLatest.LoadCertificatesRequest();
            inValue.NVTCertificate = NVTCertificate;
            return ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).BeginLoadCertificates(inValue, callback, asyncState);
        }

        /// <summary>
        /// Returns the response wrapper of the upload call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.LoadCertificatesResponse OnvifServicesLatest.OnvifServiceReferencesLatest.Device.EndLoadCertificates(System.IAsyncResult result) {
            return base.Channel.EndLoadCertificates(result);
        }

        /// <summary>
        /// Ends the upload; nothing is returned, and a failed exchange is rethrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndLoadCertificates(System.IAsyncResult result) {
            ((OnvifServicesLatest.OnvifServiceReferencesLatest.Device)(this)).EndLoadCertificates(result);
        }

        /// <summary>
        /// Takes the certificate array from index 0 of the array built by LoadCertificatesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadCertificates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate[] NVTCertificate = ((OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate[])(inValues[0]));
            return this.BeginLoadCertificates(NVTCertificate, callback, asyncState);
        }

        /// <summary>
        /// No result exists, so null is returned and the Completed event carries no Results.
        /// </summary>
        private object[] OnEndLoadCertificates(System.IAsyncResult result) {
            this.EndLoadCertificates(result);
            return null;
        }

        /// <summary>
        /// Raises LoadCertificatesCompleted with plain AsyncCompletedEventArgs; without a
        /// subscriber the outcome is dropped.
        /// </summary>
        private void OnLoadCertificatesCompleted(object state) {
            if ((this.LoadCertificatesCompleted != null)) {
                System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadCertificatesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same call with a null userState token.
        /// </summary>
        public void LoadCertificatesAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate[] NVTCertificate) {
            this.LoadCertificatesAsync(NVTCertificate, null);
        }

        /// <summary>
        /// Event-based upload; the certificate array is the only element of the argument array.
        /// </summary>
        public void LoadCertificatesAsync(OnvifServicesLatest.OnvifServiceReferencesLatest.Certificate[] NVTCertificate, object userState) {
            if ((this.onBeginLoadCertificatesDelegate == null)) {
                this.onBeginLoadCertificatesDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.BeginOperationDelegate(this.OnBeginLoadCertificates);
            }
            if ((this.onEndLoadCertificatesDelegate == null)) {
                this.onEndLoadCertificatesDelegate = new System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>.EndOperationDelegate(this.OnEndLoadCertificates);
            }
            if ((this.onLoadCertificatesCompletedDelegate == null)) {
                this.onLoadCertificatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadCertificatesCompleted);
            }
            base.InvokeAsync(this.onBeginLoadCertificatesDelegate, new object[] {
                        NVTCertificate}, this.onEndLoadCertificatesDelegate, this.onLoadCertificatesCompletedDelegate, userState);
        }

        /// <summary>
        /// Calls the channel directly with no request wrapper and returns its boolean unchanged.
        /// </summary>
        public bool GetClientCertificateMode() {
            return base.Channel.GetClientCertificateMode();
        }

        /// <summary>
        /// Begin form that passes callback and asyncState straight to the channel with no wrapper
        /// to build.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetClientCertificateMode(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetClientCertificateMode(callback, asyncState);
        }
    }
}
