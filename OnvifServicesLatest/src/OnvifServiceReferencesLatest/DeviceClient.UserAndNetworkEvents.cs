namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        
        public event System.EventHandler<GetEndpointReferenceCompletedEventArgs> GetEndpointReferenceCompleted;
        
        public event System.EventHandler<GetRemoteUserCompletedEventArgs> GetRemoteUserCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRemoteUserCompleted;
        
        public event System.EventHandler<GetUsersCompletedEventArgs> GetUsersCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateUsersCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteUsersCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetUserCompleted;
        
        public event System.EventHandler<GetWsdlUrlCompletedEventArgs> GetWsdlUrlCompleted;
        
        public event System.EventHandler<GetCapabilitiesCompletedEventArgs> GetCapabilitiesCompleted;
        
        public event System.EventHandler<GetHostnameCompletedEventArgs> GetHostnameCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetHostnameCompleted;
        
        public event System.EventHandler<SetHostnameFromDHCPCompletedEventArgs> SetHostnameFromDHCPCompleted;
        
        public event System.EventHandler<GetDNSCompletedEventArgs> GetDNSCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDNSCompleted;
        
        public event System.EventHandler<GetNTPCompletedEventArgs> GetNTPCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetNTPCompleted;
        
        public event System.EventHandler<GetDynamicDNSCompletedEventArgs> GetDynamicDNSCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDynamicDNSCompleted;
        
        public event System.EventHandler<GetNetworkInterfacesCompletedEventArgs> GetNetworkInterfacesCompleted;
        
        public event System.EventHandler<SetNetworkInterfacesCompletedEventArgs> SetNetworkInterfacesCompleted;
        
        public event System.EventHandler<GetNetworkProtocolsCompletedEventArgs> GetNetworkProtocolsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetNetworkProtocolsCompleted;
    }
}
