namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://docs.oasis-open.org/wsn/bw-2", ConfigurationName="OnvifServiceReferencesLatest.PullPoint")]
    public interface PullPoint {
        
        // CODEGEN: Generating message contract since the operation GetMessages is neither RPC nor document wrapped.
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.UnableToGetMessagesFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", Name="UnableToGetMessagesFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetMessagesResponse1 GetMessages(OnvifServicesLatest.OnvifServiceReferencesLatest.GetMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", ReplyAction="*")]
        System.IAsyncResult BeginGetMessages(OnvifServicesLatest.OnvifServiceReferencesLatest.GetMessagesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetMessagesResponse1 EndGetMessages(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation DestroyPullPoint is neither RPC nor document wrapped.
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.UnableToDestroyPullPointFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", Name="UnableToDestroyPullPointFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.DestroyPullPointResponse1 DestroyPullPoint(OnvifServicesLatest.OnvifServiceReferencesLatest.DestroyPullPointRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", ReplyAction="*")]
        System.IAsyncResult BeginDestroyPullPoint(OnvifServicesLatest.OnvifServiceReferencesLatest.DestroyPullPointRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.OnvifServiceReferencesLatest.DestroyPullPointResponse1 EndDestroyPullPoint(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation Notify is neither RPC nor document wrapped.
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/Notify")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void Notify(OnvifServicesLatest.OnvifServiceReferencesLatest.Notify1 request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/Notify")]
        System.IAsyncResult BeginNotify(OnvifServicesLatest.OnvifServiceReferencesLatest.Notify1 request, System.AsyncCallback callback, object asyncState);
        
        void EndNotify(System.IAsyncResult result);
    }
}
