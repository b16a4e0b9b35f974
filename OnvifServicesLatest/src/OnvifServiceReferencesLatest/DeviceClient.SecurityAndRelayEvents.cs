#pragma warning disable 1591

namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    /// <remarks/>
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        
        /// <remarks/>
        public event System.EventHandler<GetNetworkDefaultGatewayCompletedEventArgs> GetNetworkDefaultGatewayCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetNetworkDefaultGatewayCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetZeroConfigurationCompletedEventArgs> GetZeroConfigurationCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetZeroConfigurationCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetIPAddressFilterCompletedEventArgs> GetIPAddressFilterCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetIPAddressFilterCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddIPAddressFilterCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveIPAddressFilterCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetAccessPolicyCompletedEventArgs> GetAccessPolicyCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetAccessPolicyCompleted;
        
        /// <remarks/>
        public event System.EventHandler<CreateCertificateCompletedEventArgs> CreateCertificateCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetCertificatesCompletedEventArgs> GetCertificatesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetCertificatesStatusCompletedEventArgs> GetCertificatesStatusCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetCertificatesStatusCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteCertificatesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetPkcs10RequestCompletedEventArgs> GetPkcs10RequestCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LoadCertificatesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetClientCertificateModeCompletedEventArgs> GetClientCertificateModeCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetClientCertificateModeCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetRelayOutputsCompletedEventArgs> GetRelayOutputsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRelayOutputSettingsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRelayOutputStateCompleted;
    }
}
#pragma warning restore 1591
