namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://docs.oasis-open.org/wsn/bw-2", ConfigurationName="OnvifServiceReferencesLatest.PausableSubscriptionManager")]
    public interface PausableSubscriptionManager {
        
        // CODEGEN: Generating message contract since the operation Renew is neither RPC nor document wrapped.
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.UnacceptableTerminationTimeFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/RenewRequest", Name="UnacceptableTerminationTimeFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/RenewRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/RenewRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.RenewResponse1 Renew(OnvifServicesLatest.OnvifServiceReferencesLatest.RenewRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/RenewRequest", ReplyAction="*")]
        System.IAsyncResult BeginRenew(OnvifServicesLatest.OnvifServiceReferencesLatest.RenewRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.OnvifServiceReferencesLatest.RenewResponse1 EndRenew(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation Unsubscribe is neither RPC nor document wrapped.
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/UnsubscribeRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.UnableToDestroySubscriptionFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/UnsubscribeRequest", Name="UnableToDestroySubscriptionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/UnsubscribeRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.UnsubscribeResponse1 Unsubscribe(OnvifServicesLatest.OnvifServiceReferencesLatest.UnsubscribeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/UnsubscribeRequest", ReplyAction="*")]
        System.IAsyncResult BeginUnsubscribe(OnvifServicesLatest.OnvifServiceReferencesLatest.UnsubscribeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.OnvifServiceReferencesLatest.UnsubscribeResponse1 EndUnsubscribe(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation PauseSubscription is neither RPC nor document wrapped.
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.PauseFailedFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/PauseSubscriptionRequest" +
            "", Name="PauseFailedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/PauseSubscriptionRequest" +
            "", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/PauseSubscriptionRequest" +
            "", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.PauseSubscriptionResponse1 PauseSubscription(OnvifServicesLatest.OnvifServiceReferencesLatest.PauseSubscriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/PauseSubscriptionRequest" +
            "", ReplyAction="*")]
        System.IAsyncResult BeginPauseSubscription(OnvifServicesLatest.OnvifServiceReferencesLatest.PauseSubscriptionRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.OnvifServiceReferencesLatest.PauseSubscriptionResponse1 EndPauseSubscription(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation ResumeSubscription is neither RPC nor document wrapped.
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/ResumeSubscriptionRequ" +
            "est", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ResumeFailedFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/ResumeSubscriptionRequ" +
            "est", Name="ResumeFailedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/ResumeSubscriptionRequ" +
            "est", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        OnvifServicesLatest.OnvifServiceReferencesLatest.ResumeSubscriptionResponse1 ResumeSubscription(OnvifServicesLatest.OnvifServiceReferencesLatest.ResumeSubscriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/ResumeSubscriptionRequ" +
            "est", ReplyAction="*")]
        System.IAsyncResult BeginResumeSubscription(OnvifServicesLatest.OnvifServiceReferencesLatest.ResumeSubscriptionRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.OnvifServiceReferencesLatest.ResumeSubscriptionResponse1 EndResumeSubscription(System.IAsyncResult result);
    }
}
