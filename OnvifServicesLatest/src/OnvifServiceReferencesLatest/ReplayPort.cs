namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/replay/wsdl", ConfigurationName="OnvifServiceReferencesLatest.ReplayPort")]
    public interface ReplayPort {
        
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/replay/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Capabilities")]
        Capabilities GetServiceCapabilities();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/replay/wsdl/GetServiceCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceCapabilities(System.AsyncCallback callback, object asyncState);
        
        [return: System.ServiceModel.MessageParameterAttribute(Name="Capabilities")]
        Capabilities EndGetServiceCapabilities(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation GetReplayUri is neither RPC nor document wrapped.
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/replay/wsdl/GetReplayUri", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Uri")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetReplayUriResponse GetReplayUri(OnvifServicesLatest.OnvifServiceReferencesLatest.GetReplayUriRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/replay/wsdl/GetReplayUri", ReplyAction="*")]
        System.IAsyncResult BeginGetReplayUri(OnvifServicesLatest.OnvifServiceReferencesLatest.GetReplayUriRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetReplayUriResponse EndGetReplayUri(System.IAsyncResult result);
        
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/replay/wsdl/GetReplayConfiguration", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Configuration")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.ReplayConfiguration GetReplayConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/replay/wsdl/GetReplayConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetReplayConfiguration(System.AsyncCallback callback, object asyncState);
        
        [return: System.ServiceModel.MessageParameterAttribute(Name="Configuration")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.ReplayConfiguration EndGetReplayConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/replay/wsdl/SetReplayConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        void SetReplayConfiguration(OnvifServicesLatest.OnvifServiceReferencesLatest.ReplayConfiguration Configuration);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/replay/wsdl/SetReplayConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetReplayConfiguration(OnvifServicesLatest.OnvifServiceReferencesLatest.ReplayConfiguration Configuration, System.AsyncCallback callback, object asyncState);
        
        void EndSetReplayConfiguration(System.IAsyncResult result);
    }
}
