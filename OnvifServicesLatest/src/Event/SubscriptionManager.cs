namespace OnvifServicesLatest.Event {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://docs.oasis-open.org/wsn/bw-2", ConfigurationName = "SubscriptionManager")]
    public interface SubscriptionManager {

        [System.ServiceModel.OperationContractAttribute(Action = "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResourceUnknownFaultType), Action = "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", Name = "ResourceUnknownFault", Namespace = "http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnacceptableTerminationTimeFaultType), Action = "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", Name = "UnacceptableTerminationTimeFault", Namespace = "http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(OnvifServicesLatest.Event.ExtensibleDocumented))]
        OnvifServicesLatest.Event.RenewResponse1 Renew(OnvifServicesLatest.Event.RenewRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", ReplyAction = "*")]
        System.IAsyncResult BeginRenew(OnvifServicesLatest.Event.RenewRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Event.RenewResponse1 EndRenew(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", ReplyAction = "*")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResourceUnknownFaultType), Action = "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", Name = "ResourceUnknownFault", Namespace = "http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnableToDestroySubscriptionFaultType), Action = "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", Name = "UnableToDestroySubscriptionFault", Namespace = "http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(OnvifServicesLatest.Event.ExtensibleDocumented))]
        OnvifServicesLatest.Event.UnsubscribeResponse1 Unsubscribe(OnvifServicesLatest.Event.UnsubscribeRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", ReplyAction = "*")]
        System.IAsyncResult BeginUnsubscribe(OnvifServicesLatest.Event.UnsubscribeRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Event.UnsubscribeResponse1 EndUnsubscribe(System.IAsyncResult result);
    }
}
