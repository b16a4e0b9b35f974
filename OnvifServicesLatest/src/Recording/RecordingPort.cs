namespace OnvifServicesLatest.Recording {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/recording/wsdl", ConfigurationName="RecordingPort")]
    public interface RecordingPort {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetServiceCapabilitiesResponse1 GetServiceCapabilities(GetServiceCapabilitiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/GetServiceCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceCapabilities(GetServiceCapabilitiesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetServiceCapabilitiesResponse1 EndGetServiceCapabilities(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/CreateRecording", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CreateRecordingResponse1 CreateRecording(CreateRecordingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/CreateRecording", ReplyAction="*")]
        System.IAsyncResult BeginCreateRecording(CreateRecordingRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateRecordingResponse1 EndCreateRecording(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/DeleteRecording", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DeleteRecordingResponse1 DeleteRecording(DeleteRecordingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/DeleteRecording", ReplyAction="*")]
        System.IAsyncResult BeginDeleteRecording(DeleteRecordingRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteRecordingResponse1 EndDeleteRecording(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetRecordingsResponse GetRecordings(GetRecordingsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordings", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordings(GetRecordingsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRecordingsResponse EndGetRecordings(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/SetRecordingConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SetRecordingConfigurationResponse1 SetRecordingConfiguration(SetRecordingConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/SetRecordingConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetRecordingConfiguration(SetRecordingConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetRecordingConfigurationResponse1 EndSetRecordingConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetRecordingConfigurationResponse1 GetRecordingConfiguration(GetRecordingConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingConfiguration(GetRecordingConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRecordingConfigurationResponse1 EndGetRecordingConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetRecordingOptionsResponse1 GetRecordingOptions(GetRecordingOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingOptions(GetRecordingOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRecordingOptionsResponse1 EndGetRecordingOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/CreateTrack", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CreateTrackResponse1 CreateTrack(CreateTrackRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/CreateTrack", ReplyAction="*")]
        System.IAsyncResult BeginCreateTrack(CreateTrackRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateTrackResponse1 EndCreateTrack(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/DeleteTrack", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DeleteTrackResponse1 DeleteTrack(DeleteTrackRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/DeleteTrack", ReplyAction="*")]
        System.IAsyncResult BeginDeleteTrack(DeleteTrackRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteTrackResponse1 EndDeleteTrack(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/GetTrackConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetTrackConfigurationResponse1 GetTrackConfiguration(GetTrackConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/GetTrackConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetTrackConfiguration(GetTrackConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetTrackConfigurationResponse1 EndGetTrackConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/SetTrackConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SetTrackConfigurationResponse1 SetTrackConfiguration(SetTrackConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/SetTrackConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetTrackConfiguration(SetTrackConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetTrackConfigurationResponse1 EndSetTrackConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/CreateRecordingJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CreateRecordingJobResponse1 CreateRecordingJob(CreateRecordingJobRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/CreateRecordingJob", ReplyAction="*")]
        System.IAsyncResult BeginCreateRecordingJob(CreateRecordingJobRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateRecordingJobResponse1 EndCreateRecordingJob(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/DeleteRecordingJob", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DeleteRecordingJobResponse1 DeleteRecordingJob(DeleteRecordingJobRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/DeleteRecordingJob", ReplyAction="*")]
        System.IAsyncResult BeginDeleteRecordingJob(DeleteRecordingJobRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteRecordingJobResponse1 EndDeleteRecordingJob(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingJobs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetRecordingJobsResponse GetRecordingJobs(GetRecordingJobsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingJobs", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingJobs(GetRecordingJobsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRecordingJobsResponse EndGetRecordingJobs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/SetRecordingJobConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SetRecordingJobConfigurationResponse1 SetRecordingJobConfiguration(SetRecordingJobConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/SetRecordingJobConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetRecordingJobConfiguration(SetRecordingJobConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetRecordingJobConfigurationResponse1 EndSetRecordingJobConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingJobConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetRecordingJobConfigurationResponse1 GetRecordingJobConfiguration(GetRecordingJobConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingJobConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingJobConfiguration(GetRecordingJobConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRecordingJobConfigurationResponse1 EndGetRecordingJobConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/SetRecordingJobMode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SetRecordingJobModeResponse1 SetRecordingJobMode(SetRecordingJobModeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/SetRecordingJobMode", ReplyAction="*")]
        System.IAsyncResult BeginSetRecordingJobMode(SetRecordingJobModeRequest request, System.AsyncCallback callback, object asyncState);
        
        SetRecordingJobModeResponse1 EndSetRecordingJobMode(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingJobState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetRecordingJobStateResponse1 GetRecordingJobState(GetRecordingJobStateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/GetRecordingJobState", ReplyAction="*")]
        System.IAsyncResult BeginGetRecordingJobState(GetRecordingJobStateRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRecordingJobStateResponse1 EndGetRecordingJobState(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/ExportRecordedData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExportRecordedDataResponse1 ExportRecordedData(ExportRecordedDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/ExportRecordedData", ReplyAction="*")]
        System.IAsyncResult BeginExportRecordedData(ExportRecordedDataRequest request, System.AsyncCallback callback, object asyncState);
        
        ExportRecordedDataResponse1 EndExportRecordedData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/StopExportRecordedData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        StopExportRecordedDataResponse1 StopExportRecordedData(StopExportRecordedDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/StopExportRecordedData", ReplyAction="*")]
        System.IAsyncResult BeginStopExportRecordedData(StopExportRecordedDataRequest request, System.AsyncCallback callback, object asyncState);
        
        StopExportRecordedDataResponse1 EndStopExportRecordedData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/recording/wsdl/GetExportRecordedDataState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetExportRecordedDataStateResponse1 GetExportRecordedDataState(GetExportRecordedDataStateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/recording/wsdl/GetExportRecordedDataState", ReplyAction="*")]
        System.IAsyncResult BeginGetExportRecordedDataState(GetExportRecordedDataStateRequest request, System.AsyncCallback callback, object asyncState);
        
        GetExportRecordedDataStateResponse1 EndGetExportRecordedDataState(System.IAsyncResult result);
    }
}
