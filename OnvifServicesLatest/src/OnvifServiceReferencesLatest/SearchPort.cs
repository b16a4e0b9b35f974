namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum StreamType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RTP-Unicast")]
        RTPUnicast,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RTP-Multicast")]
        RTPMulticast,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum TransportProtocol {
        
        /// <remarks/>
        UDP,
        
        /// <remarks/>
        TCP,
        
        /// <remarks/>
        RTSP,
        
        /// <remarks/>
        HTTP,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum TrackType {
        
        /// <remarks/>
        Video,
        
        /// <remarks/>
        Audio,
        
        /// <remarks/>
        Metadata,
        
        /// <remarks/>
        Extended,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum SystemLogType {
        
        /// <remarks/>
        System,
        
        /// <remarks/>
        Access,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum SetDateTimeType {
        
        /// <remarks/>
        Manual,
        
        /// <remarks/>
        NTP,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum VideoEncoding {
        
        /// <remarks/>
        JPEG,
        
        /// <remarks/>
        MPEG4,
        
        /// <remarks/>
        H264,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum WhiteBalanceMode {
        
        /// <remarks/>
        AUTO,
        
        /// <remarks/>
        MANUAL,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum WideDynamicMode {
        
        /// <remarks/>
        OFF,
        
        /// <remarks/>
        ON,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum UserLevel {
        
        /// <remarks/>
        Administrator,
        
        /// <remarks/>
        Operator,
        
        /// <remarks/>
        User,
        
        /// <remarks/>
        Anonymous,
        
        /// <remarks/>
        Extended,
    }    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/search/wsdl", ConfigurationName="OnvifServiceReferencesLatest.SearchPort")]
    public interface SearchPort {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Capabilities")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.Capabilities5 GetServiceCapabilities();
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetServiceCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceCapabilities(System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        [return: System.ServiceModel.MessageParameterAttribute(Name="Capabilities")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.Capabilities5 EndGetServiceCapabilities(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingSummary", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Summary")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.RecordingSummary GetRecordingSummary();
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingSummary", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingSummary(System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        [return: System.ServiceModel.MessageParameterAttribute(Name="Summary")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.RecordingSummary EndGetRecordingSummary(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingInformation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecordingInformation")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.RecordingInformation GetRecordingInformation(string RecordingToken);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingInformation", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingInformation(string RecordingToken, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecordingInformation")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.RecordingInformation EndGetRecordingInformation(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetMediaAttributes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="MediaAttributes")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetMediaAttributesResponse GetMediaAttributes(OnvifServicesLatest.OnvifServiceReferencesLatest.GetMediaAttributesRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetMediaAttributes", ReplyAction="*")]
        System.IAsyncResult BeginGetMediaAttributes(OnvifServicesLatest.OnvifServiceReferencesLatest.GetMediaAttributesRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetMediaAttributesResponse EndGetMediaAttributes(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/FindRecordings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SearchToken")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.FindRecordingsResponse FindRecordings(OnvifServicesLatest.OnvifServiceReferencesLatest.FindRecordingsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/FindRecordings", ReplyAction="*")]
        System.IAsyncResult BeginFindRecordings(OnvifServicesLatest.OnvifServiceReferencesLatest.FindRecordingsRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.FindRecordingsResponse EndFindRecordings(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingSearchResults", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="ResultList")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetRecordingSearchResultsResponse GetRecordingSearchResults(OnvifServicesLatest.OnvifServiceReferencesLatest.GetRecordingSearchResultsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingSearchResults", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingSearchResults(OnvifServicesLatest.OnvifServiceReferencesLatest.GetRecordingSearchResultsRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetRecordingSearchResultsResponse EndGetRecordingSearchResults(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/FindEvents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SearchToken")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.FindEventsResponse FindEvents(OnvifServicesLatest.OnvifServiceReferencesLatest.FindEventsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/FindEvents", ReplyAction="*")]
        System.IAsyncResult BeginFindEvents(OnvifServicesLatest.OnvifServiceReferencesLatest.FindEventsRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.FindEventsResponse EndFindEvents(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetEventSearchResults", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="ResultList")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetEventSearchResultsResponse GetEventSearchResults(OnvifServicesLatest.OnvifServiceReferencesLatest.GetEventSearchResultsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetEventSearchResults", ReplyAction="*")]
        System.IAsyncResult BeginGetEventSearchResults(OnvifServicesLatest.OnvifServiceReferencesLatest.GetEventSearchResultsRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetEventSearchResultsResponse EndGetEventSearchResults(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/FindPTZPosition", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SearchToken")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.FindPTZPositionResponse FindPTZPosition(OnvifServicesLatest.OnvifServiceReferencesLatest.FindPTZPositionRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/FindPTZPosition", ReplyAction="*")]
        System.IAsyncResult BeginFindPTZPosition(OnvifServicesLatest.OnvifServiceReferencesLatest.FindPTZPositionRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.FindPTZPositionResponse EndFindPTZPosition(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetPTZPositionSearchResults", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="ResultList")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetPTZPositionSearchResultsResponse GetPTZPositionSearchResults(OnvifServicesLatest.OnvifServiceReferencesLatest.GetPTZPositionSearchResultsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetPTZPositionSearchResults", ReplyAction="*")]
        System.IAsyncResult BeginGetPTZPositionSearchResults(OnvifServicesLatest.OnvifServiceReferencesLatest.GetPTZPositionSearchResultsRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetPTZPositionSearchResultsResponse EndGetPTZPositionSearchResults(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetSearchState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="State")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.SearchState GetSearchState(string SearchToken);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetSearchState", ReplyAction="*")]
        System.IAsyncResult BeginGetSearchState(string SearchToken, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        [return: System.ServiceModel.MessageParameterAttribute(Name="State")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.SearchState EndGetSearchState(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/EndSearch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Endpoint")]
        System.DateTime EndSearch(string SearchToken);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/EndSearch", ReplyAction="*")]
        System.IAsyncResult BeginEndSearch(string SearchToken, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        [return: System.ServiceModel.MessageParameterAttribute(Name="Endpoint")]
        System.DateTime EndEndSearch(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/FindMetadata", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SearchToken")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.FindMetadataResponse FindMetadata(OnvifServicesLatest.OnvifServiceReferencesLatest.FindMetadataRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/FindMetadata", ReplyAction="*")]
        System.IAsyncResult BeginFindMetadata(OnvifServicesLatest.OnvifServiceReferencesLatest.FindMetadataRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.FindMetadataResponse EndFindMetadata(System.IAsyncResult result);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetMetadataSearchResults", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.OnvifServiceReferencesLatest.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="ResultList")]
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetMetadataSearchResultsResponse GetMetadataSearchResults(OnvifServicesLatest.OnvifServiceReferencesLatest.GetMetadataSearchResultsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetMetadataSearchResults", ReplyAction="*")]
        System.IAsyncResult BeginGetMetadataSearchResults(OnvifServicesLatest.OnvifServiceReferencesLatest.GetMetadataSearchResultsRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <remarks/>
        OnvifServicesLatest.OnvifServiceReferencesLatest.GetMetadataSearchResultsResponse EndGetMetadataSearchResults(System.IAsyncResult result);
    }
}
