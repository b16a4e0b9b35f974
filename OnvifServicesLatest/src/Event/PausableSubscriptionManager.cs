using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServicesLatest.Event
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PausableSubscriptionManager", Namespace="http://docs.oasis-open.org/wsn/bw-2")]
    public interface PausableSubscriptionManager
    {
        [System.ServiceModel.OperationContractAttribute(ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/RenewRequest")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/RenewReque" +
            "st", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnacceptableTerminationTimeFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/RenewReque" +
            "st", Name="UnacceptableTerminationTimeFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        RenewResponse1 Renew(RenewRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/RenewReque" +
            "st")]
        System.IAsyncResult BeginRenew(RenewRequest request, System.AsyncCallback callback, object asyncState);
        
        RenewResponse1 EndRenew(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/Unsubscribe" +
            "Request")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/Unsubscribe" +
            "Request", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnableToDestroySubscriptionFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/Unsubscribe" +
            "Request", Name="UnableToDestroySubscriptionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        UnsubscribeResponse1 Unsubscribe(UnsubscribeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/Unsubscribe" +
            "Request")]
        System.IAsyncResult BeginUnsubscribe(UnsubscribeRequest request, System.AsyncCallback callback, object asyncState);
        
        UnsubscribeResponse1 EndUnsubscribe(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/PauseSubscrip" +
            "tionRequest")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/PauseSubscrip" +
            "tionRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.PauseFailedFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/PauseSubscrip" +
            "tionRequest", Name="PauseFailedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        PauseSubscriptionResponse1 PauseSubscription(PauseSubscriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/PauseSubscrip" +
            "tionRequest")]
        System.IAsyncResult BeginPauseSubscription(PauseSubscriptionRequest request, System.AsyncCallback callback, object asyncState);
        
        PauseSubscriptionResponse1 EndPauseSubscription(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/ResumeSubsc" +
            "riptionRequest")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/ResumeSubsc" +
            "riptionRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResumeFailedFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/ResumeSubsc" +
            "riptionRequest", Name="ResumeFailedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        ResumeSubscriptionResponse1 ResumeSubscription(ResumeSubscriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PausableSubscriptionManager/ResumeSubsc" +
            "riptionRequest")]
        System.IAsyncResult BeginResumeSubscription(ResumeSubscriptionRequest request, System.AsyncCallback callback, object asyncState);
        
        ResumeSubscriptionResponse1 EndResumeSubscription(System.IAsyncResult result);
    }
}
