namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://docs.oasis-open.org/wsn/bw-2", ConfigurationName="OnvifServiceReferencesLatest.SubscriptionManager")]
    public interface SubscriptionManager {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.UnacceptableTerminationTimeFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", Name="UnacceptableTerminationTimeFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        OnvifServicesLatest.OnvifServiceReferencesLatest.RenewResponse1 Renew(OnvifServicesLatest.OnvifServiceReferencesLatest.RenewRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", ReplyAction="*")]
        System.IAsyncResult BeginRenew(OnvifServicesLatest.OnvifServiceReferencesLatest.RenewRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.RenewResponse1 EndRenew(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.UnableToDestroySubscriptionFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", Name="UnableToDestroySubscriptionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        OnvifServicesLatest.OnvifServiceReferencesLatest.UnsubscribeResponse1 Unsubscribe(OnvifServicesLatest.OnvifServiceReferencesLatest.UnsubscribeRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", ReplyAction="*")]
        System.IAsyncResult BeginUnsubscribe(OnvifServicesLatest.OnvifServiceReferencesLatest.UnsubscribeRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.UnsubscribeResponse1 EndUnsubscribe(System.IAsyncResult result);
    }
}
