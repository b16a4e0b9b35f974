namespace OnvifServicesLatest.Recording {
    using System.Diagnostics;
    using System.ComponentModel;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver10/recording/wsdl")]
    public class ExportRecordedData {
        
        private SearchScope searchScopeField;
        
        private string fileFormatField;
        
        private StorageReferencePath storageDestinationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SearchScope SearchScope {
            get {
                return this.searchScopeField;
            }
            set {
                this.searchScopeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string FileFormat {
            get {
                return this.fileFormatField;
            }
            set {
                this.fileFormatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public StorageReferencePath StorageDestination {
            get {
                return this.storageDestinationField;
            }
            set {
                this.storageDestinationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver10/recording/wsdl")]
    public class ExportRecordedDataResponse {
        
        private string operationTokenField;
        
        private string[] fileNamesField;
        
        private System.Xml.XmlElement extensionField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string OperationToken {
            get {
                return this.operationTokenField;
            }
            set {
                this.operationTokenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FileNames", Order=1)]
        public string[] FileNames {
            get {
                return this.fileNamesField;
            }
            set {
                this.fileNamesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.Xml.XmlElement Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver10/recording/wsdl")]
    public class StopExportRecordedData {
        
        private string operationTokenField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string OperationToken {
            get {
                return this.operationTokenField;
            }
            set {
                this.operationTokenField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver10/recording/wsdl")]
    public class StopExportRecordedDataResponse {
        
        private float progressField;
        
        private ArrayOfFileProgress fileProgressStatusField;
        
        private System.Xml.XmlElement anyField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public float Progress {
            get {
                return this.progressField;
            }
            set {
                this.progressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ArrayOfFileProgress FileProgressStatus {
            get {
                return this.fileProgressStatusField;
            }
            set {
                this.fileProgressStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=2)]
        public System.Xml.XmlElement Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver10/recording/wsdl")]
    public class GetExportRecordedDataState {
        
        private string operationTokenField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string OperationToken {
            get {
                return this.operationTokenField;
            }
            set {
                this.operationTokenField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver10/recording/wsdl")]
    public class GetExportRecordedDataStateResponse {
        
        private float progressField;
        
        private ArrayOfFileProgress fileProgressStatusField;
        
        private System.Xml.XmlElement anyField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public float Progress {
            get {
                return this.progressField;
            }
            set {
                this.progressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ArrayOfFileProgress FileProgressStatus {
            get {
                return this.fileProgressStatusField;
            }
            set {
                this.fileProgressStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=2)]
        public System.Xml.XmlElement Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RecordingPortClient : System.ServiceModel.ClientBase<OnvifServicesLatest.Recording.RecordingPort>, OnvifServicesLatest.Recording.RecordingPort {
        
        public RecordingPortClient() {
        }
        
        public RecordingPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RecordingPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecordingPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecordingPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public OnvifServicesLatest.Recording.GetServiceCapabilitiesResponse1 GetServiceCapabilities(OnvifServicesLatest.Recording.GetServiceCapabilitiesRequest request) {
            return base.Channel.GetServiceCapabilities(request);
        }
        
        public System.IAsyncResult BeginGetServiceCapabilities(OnvifServicesLatest.Recording.GetServiceCapabilitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceCapabilities(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.GetServiceCapabilitiesResponse1 EndGetServiceCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetServiceCapabilities(result);
        }
        
        public OnvifServicesLatest.Recording.CreateRecordingResponse1 CreateRecording(OnvifServicesLatest.Recording.CreateRecordingRequest request) {
            return base.Channel.CreateRecording(request);
        }
        
        public System.IAsyncResult BeginCreateRecording(OnvifServicesLatest.Recording.CreateRecordingRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateRecording(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.CreateRecordingResponse1 EndCreateRecording(System.IAsyncResult result) {
            return base.Channel.EndCreateRecording(result);
        }
        
        public OnvifServicesLatest.Recording.DeleteRecordingResponse1 DeleteRecording(OnvifServicesLatest.Recording.DeleteRecordingRequest request) {
            return base.Channel.DeleteRecording(request);
        }
        
        public System.IAsyncResult BeginDeleteRecording(OnvifServicesLatest.Recording.DeleteRecordingRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteRecording(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.DeleteRecordingResponse1 EndDeleteRecording(System.IAsyncResult result) {
            return base.Channel.EndDeleteRecording(result);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingsResponse GetRecordings(OnvifServicesLatest.Recording.GetRecordingsRequest request) {
            return base.Channel.GetRecordings(request);
        }
        
        public System.IAsyncResult BeginGetRecordings(OnvifServicesLatest.Recording.GetRecordingsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRecordings(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingsResponse EndGetRecordings(System.IAsyncResult result) {
            return base.Channel.EndGetRecordings(result);
        }
        
        public OnvifServicesLatest.Recording.SetRecordingConfigurationResponse1 SetRecordingConfiguration(OnvifServicesLatest.Recording.SetRecordingConfigurationRequest request) {
            return base.Channel.SetRecordingConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetRecordingConfiguration(OnvifServicesLatest.Recording.SetRecordingConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRecordingConfiguration(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.SetRecordingConfigurationResponse1 EndSetRecordingConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetRecordingConfiguration(result);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingConfigurationResponse1 GetRecordingConfiguration(OnvifServicesLatest.Recording.GetRecordingConfigurationRequest request) {
            return base.Channel.GetRecordingConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetRecordingConfiguration(OnvifServicesLatest.Recording.GetRecordingConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRecordingConfiguration(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingConfigurationResponse1 EndGetRecordingConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetRecordingConfiguration(result);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingOptionsResponse1 GetRecordingOptions(OnvifServicesLatest.Recording.GetRecordingOptionsRequest request) {
            return base.Channel.GetRecordingOptions(request);
        }
        
        public System.IAsyncResult BeginGetRecordingOptions(OnvifServicesLatest.Recording.GetRecordingOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRecordingOptions(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingOptionsResponse1 EndGetRecordingOptions(System.IAsyncResult result) {
            return base.Channel.EndGetRecordingOptions(result);
        }
        
        public OnvifServicesLatest.Recording.CreateTrackResponse1 CreateTrack(OnvifServicesLatest.Recording.CreateTrackRequest request) {
            return base.Channel.CreateTrack(request);
        }
        
        public System.IAsyncResult BeginCreateTrack(OnvifServicesLatest.Recording.CreateTrackRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateTrack(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.CreateTrackResponse1 EndCreateTrack(System.IAsyncResult result) {
            return base.Channel.EndCreateTrack(result);
        }
        
        public OnvifServicesLatest.Recording.DeleteTrackResponse1 DeleteTrack(OnvifServicesLatest.Recording.DeleteTrackRequest request) {
            return base.Channel.DeleteTrack(request);
        }
        
        public System.IAsyncResult BeginDeleteTrack(OnvifServicesLatest.Recording.DeleteTrackRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteTrack(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.DeleteTrackResponse1 EndDeleteTrack(System.IAsyncResult result) {
            return base.Channel.EndDeleteTrack(result);
        }
        
        public OnvifServicesLatest.Recording.GetTrackConfigurationResponse1 GetTrackConfiguration(OnvifServicesLatest.Recording.GetTrackConfigurationRequest request) {
            return base.Channel.GetTrackConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetTrackConfiguration(OnvifServicesLatest.Recording.GetTrackConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTrackConfiguration(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.GetTrackConfigurationResponse1 EndGetTrackConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetTrackConfiguration(result);
        }
        
        public OnvifServicesLatest.Recording.SetTrackConfigurationResponse1 SetTrackConfiguration(OnvifServicesLatest.Recording.SetTrackConfigurationRequest request) {
            return base.Channel.SetTrackConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetTrackConfiguration(OnvifServicesLatest.Recording.SetTrackConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetTrackConfiguration(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.SetTrackConfigurationResponse1 EndSetTrackConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetTrackConfiguration(result);
        }
        
        public OnvifServicesLatest.Recording.CreateRecordingJobResponse1 CreateRecordingJob(OnvifServicesLatest.Recording.CreateRecordingJobRequest request) {
            return base.Channel.CreateRecordingJob(request);
        }
        
        public System.IAsyncResult BeginCreateRecordingJob(OnvifServicesLatest.Recording.CreateRecordingJobRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateRecordingJob(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.CreateRecordingJobResponse1 EndCreateRecordingJob(System.IAsyncResult result) {
            return base.Channel.EndCreateRecordingJob(result);
        }
        
        public OnvifServicesLatest.Recording.DeleteRecordingJobResponse1 DeleteRecordingJob(OnvifServicesLatest.Recording.DeleteRecordingJobRequest request) {
            return base.Channel.DeleteRecordingJob(request);
        }
        
        public System.IAsyncResult BeginDeleteRecordingJob(OnvifServicesLatest.Recording.DeleteRecordingJobRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteRecordingJob(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.DeleteRecordingJobResponse1 EndDeleteRecordingJob(System.IAsyncResult result) {
            return base.Channel.EndDeleteRecordingJob(result);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingJobsResponse GetRecordingJobs(OnvifServicesLatest.Recording.GetRecordingJobsRequest request) {
            return base.Channel.GetRecordingJobs(request);
        }
        
        public System.IAsyncResult BeginGetRecordingJobs(OnvifServicesLatest.Recording.GetRecordingJobsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRecordingJobs(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingJobsResponse EndGetRecordingJobs(System.IAsyncResult result) {
            return base.Channel.EndGetRecordingJobs(result);
        }
        
        public OnvifServicesLatest.Recording.SetRecordingJobConfigurationResponse1 SetRecordingJobConfiguration(OnvifServicesLatest.Recording.SetRecordingJobConfigurationRequest request) {
            return base.Channel.SetRecordingJobConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetRecordingJobConfiguration(OnvifServicesLatest.Recording.SetRecordingJobConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRecordingJobConfiguration(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.SetRecordingJobConfigurationResponse1 EndSetRecordingJobConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetRecordingJobConfiguration(result);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingJobConfigurationResponse1 GetRecordingJobConfiguration(OnvifServicesLatest.Recording.GetRecordingJobConfigurationRequest request) {
            return base.Channel.GetRecordingJobConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetRecordingJobConfiguration(OnvifServicesLatest.Recording.GetRecordingJobConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRecordingJobConfiguration(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingJobConfigurationResponse1 EndGetRecordingJobConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetRecordingJobConfiguration(result);
        }
        
        public OnvifServicesLatest.Recording.SetRecordingJobModeResponse1 SetRecordingJobMode(OnvifServicesLatest.Recording.SetRecordingJobModeRequest request) {
            return base.Channel.SetRecordingJobMode(request);
        }
        
        public System.IAsyncResult BeginSetRecordingJobMode(OnvifServicesLatest.Recording.SetRecordingJobModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRecordingJobMode(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.SetRecordingJobModeResponse1 EndSetRecordingJobMode(System.IAsyncResult result) {
            return base.Channel.EndSetRecordingJobMode(result);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingJobStateResponse1 GetRecordingJobState(OnvifServicesLatest.Recording.GetRecordingJobStateRequest request) {
            return base.Channel.GetRecordingJobState(request);
        }
        
        public System.IAsyncResult BeginGetRecordingJobState(OnvifServicesLatest.Recording.GetRecordingJobStateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRecordingJobState(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.GetRecordingJobStateResponse1 EndGetRecordingJobState(System.IAsyncResult result) {
            return base.Channel.EndGetRecordingJobState(result);
        }
        
        public OnvifServicesLatest.Recording.ExportRecordedDataResponse1 ExportRecordedData(OnvifServicesLatest.Recording.ExportRecordedDataRequest request) {
            return base.Channel.ExportRecordedData(request);
        }
        
        public System.IAsyncResult BeginExportRecordedData(OnvifServicesLatest.Recording.ExportRecordedDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExportRecordedData(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.ExportRecordedDataResponse1 EndExportRecordedData(System.IAsyncResult result) {
            return base.Channel.EndExportRecordedData(result);
        }
        
        public OnvifServicesLatest.Recording.StopExportRecordedDataResponse1 StopExportRecordedData(OnvifServicesLatest.Recording.StopExportRecordedDataRequest request) {
            return base.Channel.StopExportRecordedData(request);
        }
        
        public System.IAsyncResult BeginStopExportRecordedData(OnvifServicesLatest.Recording.StopExportRecordedDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStopExportRecordedData(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.StopExportRecordedDataResponse1 EndStopExportRecordedData(System.IAsyncResult result) {
            return base.Channel.EndStopExportRecordedData(result);
        }
        
        public OnvifServicesLatest.Recording.GetExportRecordedDataStateResponse1 GetExportRecordedDataState(OnvifServicesLatest.Recording.GetExportRecordedDataStateRequest request) {
            return base.Channel.GetExportRecordedDataState(request);
        }
        
        public System.IAsyncResult BeginGetExportRecordedDataState(OnvifServicesLatest.Recording.GetExportRecordedDataStateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetExportRecordedDataState(request, callback, asyncState);
        }
        
        public OnvifServicesLatest.Recording.GetExportRecordedDataStateResponse1 EndGetExportRecordedDataState(System.IAsyncResult result) {
            return base.Channel.EndGetExportRecordedDataState(result);
        }
    }
}
