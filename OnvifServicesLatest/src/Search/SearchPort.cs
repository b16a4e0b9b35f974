namespace OnvifServicesLatest.Search {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/search/wsdl", ConfigurationName="SearchPort")]
    public interface SearchPort {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        GetServiceCapabilitiesResponse1 GetServiceCapabilities(GetServiceCapabilitiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetServiceCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceCapabilities(GetServiceCapabilitiesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetServiceCapabilitiesResponse1 EndGetServiceCapabilities(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingSummary", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        GetRecordingSummaryResponse1 GetRecordingSummary(GetRecordingSummaryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingSummary", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingSummary(GetRecordingSummaryRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRecordingSummaryResponse1 EndGetRecordingSummary(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingInformation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        GetRecordingInformationResponse1 GetRecordingInformation(GetRecordingInformationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingInformation", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingInformation(GetRecordingInformationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRecordingInformationResponse1 EndGetRecordingInformation(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetMediaAttributes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        GetMediaAttributesResponse GetMediaAttributes(GetMediaAttributesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetMediaAttributes", ReplyAction="*")]
        System.IAsyncResult BeginGetMediaAttributes(GetMediaAttributesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMediaAttributesResponse EndGetMediaAttributes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/FindRecordings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        FindRecordingsResponse1 FindRecordings(FindRecordingsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/FindRecordings", ReplyAction="*")]
        System.IAsyncResult BeginFindRecordings(FindRecordingsRequest request, System.AsyncCallback callback, object asyncState);
        
        FindRecordingsResponse1 EndFindRecordings(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingSearchResults", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        GetRecordingSearchResultsResponse1 GetRecordingSearchResults(GetRecordingSearchResultsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetRecordingSearchResults", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingSearchResults(GetRecordingSearchResultsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRecordingSearchResultsResponse1 EndGetRecordingSearchResults(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/FindEvents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        FindEventsResponse1 FindEvents(FindEventsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/FindEvents", ReplyAction="*")]
        System.IAsyncResult BeginFindEvents(FindEventsRequest request, System.AsyncCallback callback, object asyncState);
        
        FindEventsResponse1 EndFindEvents(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetEventSearchResults", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        GetEventSearchResultsResponse1 GetEventSearchResults(GetEventSearchResultsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetEventSearchResults", ReplyAction="*")]
        System.IAsyncResult BeginGetEventSearchResults(GetEventSearchResultsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetEventSearchResultsResponse1 EndGetEventSearchResults(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/FindPTZPosition", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        FindPTZPositionResponse1 FindPTZPosition(FindPTZPositionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/FindPTZPosition", ReplyAction="*")]
        System.IAsyncResult BeginFindPTZPosition(FindPTZPositionRequest request, System.AsyncCallback callback, object asyncState);
        
        FindPTZPositionResponse1 EndFindPTZPosition(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetPTZPositionSearchResults", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        GetPTZPositionSearchResultsResponse1 GetPTZPositionSearchResults(GetPTZPositionSearchResultsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetPTZPositionSearchResults", ReplyAction="*")]
        System.IAsyncResult BeginGetPTZPositionSearchResults(GetPTZPositionSearchResultsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetPTZPositionSearchResultsResponse1 EndGetPTZPositionSearchResults(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetSearchState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        GetSearchStateResponse1 GetSearchState(GetSearchStateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetSearchState", ReplyAction="*")]
        System.IAsyncResult BeginGetSearchState(GetSearchStateRequest request, System.AsyncCallback callback, object asyncState);
        
        GetSearchStateResponse1 EndGetSearchState(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/EndSearch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        EndSearchResponse1 EndSearch(EndSearchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/EndSearch", ReplyAction="*")]
        System.IAsyncResult BeginEndSearch(EndSearchRequest request, System.AsyncCallback callback, object asyncState);
        
        EndSearchResponse1 EndEndSearch(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/FindMetadata", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        FindMetadataResponse1 FindMetadata(FindMetadataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/FindMetadata", ReplyAction="*")]
        System.IAsyncResult BeginFindMetadata(FindMetadataRequest request, System.AsyncCallback callback, object asyncState);
        
        FindMetadataResponse1 EndFindMetadata(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/search/wsdl/GetMetadataSearchResults", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FilterType))]
        GetMetadataSearchResultsResponse1 GetMetadataSearchResults(GetMetadataSearchResultsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/search/wsdl/GetMetadataSearchResults", ReplyAction="*")]
        System.IAsyncResult BeginGetMetadataSearchResults(GetMetadataSearchResultsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMetadataSearchResultsResponse1 EndGetMetadataSearchResults(System.IAsyncResult result);
    }
}
