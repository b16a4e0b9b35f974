namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/events/wsdl", ConfigurationName="OnvifServiceReferencesLatest.PullPointSubscription")]
    public interface PullPointSubscription {
        
        // CODEGEN: Generating message contract since the operation PullMessages is neither RPC nor document wrapped.
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.PullMessagesFaultResponse), Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessages/Fault/" +
            "PullMessagesFaultResponse", Name="PullMessagesFaultResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesReques" +
            "t", ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesRespo" +
            "nse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="CurrentTime")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.PullMessagesResponse PullMessages(OnvifServicesLatest.OnvifServiceReferencesLatest.PullMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesReques" +
            "t", ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesRespo" +
            "nse")]
        System.IAsyncResult BeginPullMessages(OnvifServicesLatest.OnvifServiceReferencesLatest.PullMessagesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.OnvifServiceReferencesLatest.PullMessagesResponse EndPullMessages(System.IAsyncResult result);
        
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronizationP" +
            "ointRequest", ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronizationP" +
            "ointResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SetSynchronizationPoint();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronizationP" +
            "ointRequest", ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronizationP" +
            "ointResponse")]
        System.IAsyncResult BeginSetSynchronizationPoint(System.AsyncCallback callback, object asyncState);
        
        void EndSetSynchronizationPoint(System.IAsyncResult result);
    }
}
