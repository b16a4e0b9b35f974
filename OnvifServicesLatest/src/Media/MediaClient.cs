namespace OnvifServicesLatest.Media {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MediaClient : System.ServiceModel.ClientBase<Media>, Media {
        
        public MediaClient() {
        }
        
        public MediaClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MediaClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MediaClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MediaClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public GetServiceCapabilitiesResponse1 GetServiceCapabilities(GetServiceCapabilitiesRequest request) {
            return base.Channel.GetServiceCapabilities(request);
        }
        
        public System.IAsyncResult BeginGetServiceCapabilities(GetServiceCapabilitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceCapabilities(request, callback, asyncState);
        }
        
        public GetServiceCapabilitiesResponse1 EndGetServiceCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetServiceCapabilities(result);
        }
        
        public GetVideoSourcesResponse GetVideoSources(GetVideoSourcesRequest request) {
            return base.Channel.GetVideoSources(request);
        }
        
        public System.IAsyncResult BeginGetVideoSources(GetVideoSourcesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSources(request, callback, asyncState);
        }
        
        public GetVideoSourcesResponse EndGetVideoSources(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSources(result);
        }
        
        public GetAudioSourcesResponse GetAudioSources(GetAudioSourcesRequest request) {
            return base.Channel.GetAudioSources(request);
        }
        
        public System.IAsyncResult BeginGetAudioSources(GetAudioSourcesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSources(request, callback, asyncState);
        }
        
        public GetAudioSourcesResponse EndGetAudioSources(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSources(result);
        }
        
        public GetAudioOutputsResponse GetAudioOutputs(GetAudioOutputsRequest request) {
            return base.Channel.GetAudioOutputs(request);
        }
        
        public System.IAsyncResult BeginGetAudioOutputs(GetAudioOutputsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputs(request, callback, asyncState);
        }
        
        public GetAudioOutputsResponse EndGetAudioOutputs(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputs(result);
        }
        
        public CreateProfileResponse1 CreateProfile(CreateProfileRequest request) {
            return base.Channel.CreateProfile(request);
        }
        
        public System.IAsyncResult BeginCreateProfile(CreateProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateProfile(request, callback, asyncState);
        }
        
        public CreateProfileResponse1 EndCreateProfile(System.IAsyncResult result) {
            return base.Channel.EndCreateProfile(result);
        }
        
        public GetProfileResponse1 GetProfile(GetProfileRequest request) {
            return base.Channel.GetProfile(request);
        }
        
        public System.IAsyncResult BeginGetProfile(GetProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProfile(request, callback, asyncState);
        }
        
        public GetProfileResponse1 EndGetProfile(System.IAsyncResult result) {
            return base.Channel.EndGetProfile(result);
        }
        
        public GetProfilesResponse GetProfiles(GetProfilesRequest request) {
            return base.Channel.GetProfiles(request);
        }
        
        public System.IAsyncResult BeginGetProfiles(GetProfilesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProfiles(request, callback, asyncState);
        }
        
        public GetProfilesResponse EndGetProfiles(System.IAsyncResult result) {
            return base.Channel.EndGetProfiles(result);
        }
        
        public AddVideoEncoderConfigurationResponse1 AddVideoEncoderConfiguration(AddVideoEncoderConfigurationRequest request) {
            return base.Channel.AddVideoEncoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginAddVideoEncoderConfiguration(AddVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddVideoEncoderConfiguration(request, callback, asyncState);
        }
        
        public AddVideoEncoderConfigurationResponse1 EndAddVideoEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndAddVideoEncoderConfiguration(result);
        }
        
        public RemoveVideoEncoderConfigurationResponse1 RemoveVideoEncoderConfiguration(RemoveVideoEncoderConfigurationRequest request) {
            return base.Channel.RemoveVideoEncoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginRemoveVideoEncoderConfiguration(RemoveVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveVideoEncoderConfiguration(request, callback, asyncState);
        }
        
        public RemoveVideoEncoderConfigurationResponse1 EndRemoveVideoEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveVideoEncoderConfiguration(result);
        }
        
        public AddVideoSourceConfigurationResponse1 AddVideoSourceConfiguration(AddVideoSourceConfigurationRequest request) {
            return base.Channel.AddVideoSourceConfiguration(request);
        }
        
        public System.IAsyncResult BeginAddVideoSourceConfiguration(AddVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddVideoSourceConfiguration(request, callback, asyncState);
        }
        
        public AddVideoSourceConfigurationResponse1 EndAddVideoSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndAddVideoSourceConfiguration(result);
        }
        
        public RemoveVideoSourceConfigurationResponse1 RemoveVideoSourceConfiguration(RemoveVideoSourceConfigurationRequest request) {
            return base.Channel.RemoveVideoSourceConfiguration(request);
        }
        
        public System.IAsyncResult BeginRemoveVideoSourceConfiguration(RemoveVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveVideoSourceConfiguration(request, callback, asyncState);
        }
        
        public RemoveVideoSourceConfigurationResponse1 EndRemoveVideoSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveVideoSourceConfiguration(result);
        }
        
        public AddAudioEncoderConfigurationResponse1 AddAudioEncoderConfiguration(AddAudioEncoderConfigurationRequest request) {
            return base.Channel.AddAudioEncoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginAddAudioEncoderConfiguration(AddAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddAudioEncoderConfiguration(request, callback, asyncState);
        }
        
        public AddAudioEncoderConfigurationResponse1 EndAddAudioEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndAddAudioEncoderConfiguration(result);
        }
        
        public RemoveAudioEncoderConfigurationResponse1 RemoveAudioEncoderConfiguration(RemoveAudioEncoderConfigurationRequest request) {
            return base.Channel.RemoveAudioEncoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginRemoveAudioEncoderConfiguration(RemoveAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveAudioEncoderConfiguration(request, callback, asyncState);
        }
        
        public RemoveAudioEncoderConfigurationResponse1 EndRemoveAudioEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveAudioEncoderConfiguration(result);
        }
        
        public AddAudioSourceConfigurationResponse1 AddAudioSourceConfiguration(AddAudioSourceConfigurationRequest request) {
            return base.Channel.AddAudioSourceConfiguration(request);
        }
        
        public System.IAsyncResult BeginAddAudioSourceConfiguration(AddAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddAudioSourceConfiguration(request, callback, asyncState);
        }
        
        public AddAudioSourceConfigurationResponse1 EndAddAudioSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndAddAudioSourceConfiguration(result);
        }
        
        public RemoveAudioSourceConfigurationResponse1 RemoveAudioSourceConfiguration(RemoveAudioSourceConfigurationRequest request) {
            return base.Channel.RemoveAudioSourceConfiguration(request);
        }
        
        public System.IAsyncResult BeginRemoveAudioSourceConfiguration(RemoveAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveAudioSourceConfiguration(request, callback, asyncState);
        }
        
        public RemoveAudioSourceConfigurationResponse1 EndRemoveAudioSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveAudioSourceConfiguration(result);
        }
        
        public AddPTZConfigurationResponse1 AddPTZConfiguration(AddPTZConfigurationRequest request) {
            return base.Channel.AddPTZConfiguration(request);
        }
        
        public System.IAsyncResult BeginAddPTZConfiguration(AddPTZConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddPTZConfiguration(request, callback, asyncState);
        }
        
        public AddPTZConfigurationResponse1 EndAddPTZConfiguration(System.IAsyncResult result) {
            return base.Channel.EndAddPTZConfiguration(result);
        }
        
        public RemovePTZConfigurationResponse1 RemovePTZConfiguration(RemovePTZConfigurationRequest request) {
            return base.Channel.RemovePTZConfiguration(request);
        }
        
        public System.IAsyncResult BeginRemovePTZConfiguration(RemovePTZConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemovePTZConfiguration(request, callback, asyncState);
        }
        
        public RemovePTZConfigurationResponse1 EndRemovePTZConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemovePTZConfiguration(result);
        }
        
        public AddVideoAnalyticsConfigurationResponse1 AddVideoAnalyticsConfiguration(AddVideoAnalyticsConfigurationRequest request) {
            return base.Channel.AddVideoAnalyticsConfiguration(request);
        }
        
        public System.IAsyncResult BeginAddVideoAnalyticsConfiguration(AddVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddVideoAnalyticsConfiguration(request, callback, asyncState);
        }
        
        public AddVideoAnalyticsConfigurationResponse1 EndAddVideoAnalyticsConfiguration(System.IAsyncResult result) {
            return base.Channel.EndAddVideoAnalyticsConfiguration(result);
        }
        
        public RemoveVideoAnalyticsConfigurationResponse1 RemoveVideoAnalyticsConfiguration(RemoveVideoAnalyticsConfigurationRequest request) {
            return base.Channel.RemoveVideoAnalyticsConfiguration(request);
        }
        
        public System.IAsyncResult BeginRemoveVideoAnalyticsConfiguration(RemoveVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveVideoAnalyticsConfiguration(request, callback, asyncState);
        }
        
        public RemoveVideoAnalyticsConfigurationResponse1 EndRemoveVideoAnalyticsConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveVideoAnalyticsConfiguration(result);
        }
        
        public AddMetadataConfigurationResponse1 AddMetadataConfiguration(AddMetadataConfigurationRequest request) {
            return base.Channel.AddMetadataConfiguration(request);
        }
        
        public System.IAsyncResult BeginAddMetadataConfiguration(AddMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddMetadataConfiguration(request, callback, asyncState);
        }
        
        public AddMetadataConfigurationResponse1 EndAddMetadataConfiguration(System.IAsyncResult result) {
            return base.Channel.EndAddMetadataConfiguration(result);
        }
        
        public RemoveMetadataConfigurationResponse1 RemoveMetadataConfiguration(RemoveMetadataConfigurationRequest request) {
            return base.Channel.RemoveMetadataConfiguration(request);
        }
        
        public System.IAsyncResult BeginRemoveMetadataConfiguration(RemoveMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveMetadataConfiguration(request, callback, asyncState);
        }
        
        public RemoveMetadataConfigurationResponse1 EndRemoveMetadataConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveMetadataConfiguration(result);
        }
        
        public AddAudioOutputConfigurationResponse1 AddAudioOutputConfiguration(AddAudioOutputConfigurationRequest request) {
            return base.Channel.AddAudioOutputConfiguration(request);
        }
        
        public System.IAsyncResult BeginAddAudioOutputConfiguration(AddAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddAudioOutputConfiguration(request, callback, asyncState);
        }
        
        public AddAudioOutputConfigurationResponse1 EndAddAudioOutputConfiguration(System.IAsyncResult result) {
            return base.Channel.EndAddAudioOutputConfiguration(result);
        }
        
        public RemoveAudioOutputConfigurationResponse1 RemoveAudioOutputConfiguration(RemoveAudioOutputConfigurationRequest request) {
            return base.Channel.RemoveAudioOutputConfiguration(request);
        }
        
        public System.IAsyncResult BeginRemoveAudioOutputConfiguration(RemoveAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveAudioOutputConfiguration(request, callback, asyncState);
        }
        
        public RemoveAudioOutputConfigurationResponse1 EndRemoveAudioOutputConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveAudioOutputConfiguration(result);
        }
        
        public AddAudioDecoderConfigurationResponse1 AddAudioDecoderConfiguration(AddAudioDecoderConfigurationRequest request) {
            return base.Channel.AddAudioDecoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginAddAudioDecoderConfiguration(AddAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddAudioDecoderConfiguration(request, callback, asyncState);
        }
        
        public AddAudioDecoderConfigurationResponse1 EndAddAudioDecoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndAddAudioDecoderConfiguration(result);
        }
        
        public RemoveAudioDecoderConfigurationResponse1 RemoveAudioDecoderConfiguration(RemoveAudioDecoderConfigurationRequest request) {
            return base.Channel.RemoveAudioDecoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginRemoveAudioDecoderConfiguration(RemoveAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveAudioDecoderConfiguration(request, callback, asyncState);
        }
        
        public RemoveAudioDecoderConfigurationResponse1 EndRemoveAudioDecoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndRemoveAudioDecoderConfiguration(result);
        }
        
        public DeleteProfileResponse1 DeleteProfile(DeleteProfileRequest request) {
            return base.Channel.DeleteProfile(request);
        }
        
        public System.IAsyncResult BeginDeleteProfile(DeleteProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteProfile(request, callback, asyncState);
        }
        
        public DeleteProfileResponse1 EndDeleteProfile(System.IAsyncResult result) {
            return base.Channel.EndDeleteProfile(result);
        }
        
        public GetVideoSourceConfigurationsResponse GetVideoSourceConfigurations(GetVideoSourceConfigurationsRequest request) {
            return base.Channel.GetVideoSourceConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetVideoSourceConfigurations(GetVideoSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSourceConfigurations(request, callback, asyncState);
        }
        
        public GetVideoSourceConfigurationsResponse EndGetVideoSourceConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSourceConfigurations(result);
        }
        
        public GetVideoEncoderConfigurationsResponse GetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request) {
            return base.Channel.GetVideoEncoderConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoEncoderConfigurations(request, callback, asyncState);
        }
        
        public GetVideoEncoderConfigurationsResponse EndGetVideoEncoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetVideoEncoderConfigurations(result);
        }
        
        public GetAudioSourceConfigurationsResponse GetAudioSourceConfigurations(GetAudioSourceConfigurationsRequest request) {
            return base.Channel.GetAudioSourceConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetAudioSourceConfigurations(GetAudioSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSourceConfigurations(request, callback, asyncState);
        }
        
        public GetAudioSourceConfigurationsResponse EndGetAudioSourceConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSourceConfigurations(result);
        }
        
        public GetAudioEncoderConfigurationsResponse GetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request) {
            return base.Channel.GetAudioEncoderConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioEncoderConfigurations(request, callback, asyncState);
        }
        
        public GetAudioEncoderConfigurationsResponse EndGetAudioEncoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetAudioEncoderConfigurations(result);
        }
        
        public GetVideoAnalyticsConfigurationsResponse GetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request) {
            return base.Channel.GetVideoAnalyticsConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoAnalyticsConfigurations(request, callback, asyncState);
        }
        
        public GetVideoAnalyticsConfigurationsResponse EndGetVideoAnalyticsConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetVideoAnalyticsConfigurations(result);
        }
        
        public GetMetadataConfigurationsResponse GetMetadataConfigurations(GetMetadataConfigurationsRequest request) {
            return base.Channel.GetMetadataConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetMetadataConfigurations(GetMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMetadataConfigurations(request, callback, asyncState);
        }
        
        public GetMetadataConfigurationsResponse EndGetMetadataConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetMetadataConfigurations(result);
        }
        
        public GetAudioOutputConfigurationsResponse GetAudioOutputConfigurations(GetAudioOutputConfigurationsRequest request) {
            return base.Channel.GetAudioOutputConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetAudioOutputConfigurations(GetAudioOutputConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputConfigurations(request, callback, asyncState);
        }
        
        public GetAudioOutputConfigurationsResponse EndGetAudioOutputConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputConfigurations(result);
        }
        
        public GetAudioDecoderConfigurationsResponse GetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request) {
            return base.Channel.GetAudioDecoderConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioDecoderConfigurations(request, callback, asyncState);
        }
        
        public GetAudioDecoderConfigurationsResponse EndGetAudioDecoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetAudioDecoderConfigurations(result);
        }
        
        public GetVideoSourceConfigurationResponse1 GetVideoSourceConfiguration(GetVideoSourceConfigurationRequest request) {
            return base.Channel.GetVideoSourceConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetVideoSourceConfiguration(GetVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSourceConfiguration(request, callback, asyncState);
        }
        
        public GetVideoSourceConfigurationResponse1 EndGetVideoSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSourceConfiguration(result);
        }
        
        public GetVideoEncoderConfigurationResponse1 GetVideoEncoderConfiguration(GetVideoEncoderConfigurationRequest request) {
            return base.Channel.GetVideoEncoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetVideoEncoderConfiguration(GetVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoEncoderConfiguration(request, callback, asyncState);
        }
        
        public GetVideoEncoderConfigurationResponse1 EndGetVideoEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoEncoderConfiguration(result);
        }
        
        public GetAudioSourceConfigurationResponse1 GetAudioSourceConfiguration(GetAudioSourceConfigurationRequest request) {
            return base.Channel.GetAudioSourceConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetAudioSourceConfiguration(GetAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSourceConfiguration(request, callback, asyncState);
        }
        
        public GetAudioSourceConfigurationResponse1 EndGetAudioSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSourceConfiguration(result);
        }
        
        public GetAudioEncoderConfigurationResponse1 GetAudioEncoderConfiguration(GetAudioEncoderConfigurationRequest request) {
            return base.Channel.GetAudioEncoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetAudioEncoderConfiguration(GetAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioEncoderConfiguration(request, callback, asyncState);
        }
        
        public GetAudioEncoderConfigurationResponse1 EndGetAudioEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioEncoderConfiguration(result);
        }
        
        public GetVideoAnalyticsConfigurationResponse1 GetVideoAnalyticsConfiguration(GetVideoAnalyticsConfigurationRequest request) {
            return base.Channel.GetVideoAnalyticsConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetVideoAnalyticsConfiguration(GetVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoAnalyticsConfiguration(request, callback, asyncState);
        }
        
        public GetVideoAnalyticsConfigurationResponse1 EndGetVideoAnalyticsConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoAnalyticsConfiguration(result);
        }
        
        public GetMetadataConfigurationResponse1 GetMetadataConfiguration(GetMetadataConfigurationRequest request) {
            return base.Channel.GetMetadataConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetMetadataConfiguration(GetMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMetadataConfiguration(request, callback, asyncState);
        }
        
        public GetMetadataConfigurationResponse1 EndGetMetadataConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetMetadataConfiguration(result);
        }
        
        public GetAudioOutputConfigurationResponse1 GetAudioOutputConfiguration(GetAudioOutputConfigurationRequest request) {
            return base.Channel.GetAudioOutputConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetAudioOutputConfiguration(GetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputConfiguration(request, callback, asyncState);
        }
        
        public GetAudioOutputConfigurationResponse1 EndGetAudioOutputConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputConfiguration(result);
        }
        
        public GetAudioDecoderConfigurationResponse1 GetAudioDecoderConfiguration(GetAudioDecoderConfigurationRequest request) {
            return base.Channel.GetAudioDecoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetAudioDecoderConfiguration(GetAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioDecoderConfiguration(request, callback, asyncState);
        }
        
        public GetAudioDecoderConfigurationResponse1 EndGetAudioDecoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioDecoderConfiguration(result);
        }
        
        public GetCompatibleVideoEncoderConfigurationsResponse GetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request) {
            return base.Channel.GetCompatibleVideoEncoderConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleVideoEncoderConfigurations(request, callback, asyncState);
        }
        
        public GetCompatibleVideoEncoderConfigurationsResponse EndGetCompatibleVideoEncoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleVideoEncoderConfigurations(result);
        }
        
        public GetCompatibleVideoSourceConfigurationsResponse GetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request) {
            return base.Channel.GetCompatibleVideoSourceConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleVideoSourceConfigurations(request, callback, asyncState);
        }
        
        public GetCompatibleVideoSourceConfigurationsResponse EndGetCompatibleVideoSourceConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleVideoSourceConfigurations(result);
        }
        
        public GetCompatibleAudioEncoderConfigurationsResponse GetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request) {
            return base.Channel.GetCompatibleAudioEncoderConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleAudioEncoderConfigurations(request, callback, asyncState);
        }
        
        public GetCompatibleAudioEncoderConfigurationsResponse EndGetCompatibleAudioEncoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleAudioEncoderConfigurations(result);
        }
        
        public GetCompatibleAudioSourceConfigurationsResponse GetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request) {
            return base.Channel.GetCompatibleAudioSourceConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleAudioSourceConfigurations(request, callback, asyncState);
        }
        
        public GetCompatibleAudioSourceConfigurationsResponse EndGetCompatibleAudioSourceConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleAudioSourceConfigurations(result);
        }
        
        public GetCompatibleVideoAnalyticsConfigurationsResponse GetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request) {
            return base.Channel.GetCompatibleVideoAnalyticsConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleVideoAnalyticsConfigurations(request, callback, asyncState);
        }
        
        public GetCompatibleVideoAnalyticsConfigurationsResponse EndGetCompatibleVideoAnalyticsConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleVideoAnalyticsConfigurations(result);
        }
        
        public GetCompatibleMetadataConfigurationsResponse GetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request) {
            return base.Channel.GetCompatibleMetadataConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleMetadataConfigurations(request, callback, asyncState);
        }
        
        public GetCompatibleMetadataConfigurationsResponse EndGetCompatibleMetadataConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleMetadataConfigurations(result);
        }
        
        public GetCompatibleAudioOutputConfigurationsResponse GetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request) {
            return base.Channel.GetCompatibleAudioOutputConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleAudioOutputConfigurations(request, callback, asyncState);
        }
        
        public GetCompatibleAudioOutputConfigurationsResponse EndGetCompatibleAudioOutputConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleAudioOutputConfigurations(result);
        }
        
        public GetCompatibleAudioDecoderConfigurationsResponse GetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request) {
            return base.Channel.GetCompatibleAudioDecoderConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleAudioDecoderConfigurations(request, callback, asyncState);
        }
        
        public GetCompatibleAudioDecoderConfigurationsResponse EndGetCompatibleAudioDecoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleAudioDecoderConfigurations(result);
        }
        
        public SetVideoSourceConfigurationResponse1 SetVideoSourceConfiguration(SetVideoSourceConfigurationRequest request) {
            return base.Channel.SetVideoSourceConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetVideoSourceConfiguration(SetVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetVideoSourceConfiguration(request, callback, asyncState);
        }
        
        public SetVideoSourceConfigurationResponse1 EndSetVideoSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetVideoSourceConfiguration(result);
        }
        
        public SetVideoEncoderConfigurationResponse1 SetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request) {
            return base.Channel.SetVideoEncoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetVideoEncoderConfiguration(request, callback, asyncState);
        }
        
        public SetVideoEncoderConfigurationResponse1 EndSetVideoEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetVideoEncoderConfiguration(result);
        }
        
        public SetAudioSourceConfigurationResponse1 SetAudioSourceConfiguration(SetAudioSourceConfigurationRequest request) {
            return base.Channel.SetAudioSourceConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetAudioSourceConfiguration(SetAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAudioSourceConfiguration(request, callback, asyncState);
        }
        
        public SetAudioSourceConfigurationResponse1 EndSetAudioSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetAudioSourceConfiguration(result);
        }
        
        public SetAudioEncoderConfigurationResponse1 SetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request) {
            return base.Channel.SetAudioEncoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAudioEncoderConfiguration(request, callback, asyncState);
        }
        
        public SetAudioEncoderConfigurationResponse1 EndSetAudioEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetAudioEncoderConfiguration(result);
        }
        
        public SetVideoAnalyticsConfigurationResponse1 SetVideoAnalyticsConfiguration(SetVideoAnalyticsConfigurationRequest request) {
            return base.Channel.SetVideoAnalyticsConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetVideoAnalyticsConfiguration(SetVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetVideoAnalyticsConfiguration(request, callback, asyncState);
        }
        
        public SetVideoAnalyticsConfigurationResponse1 EndSetVideoAnalyticsConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetVideoAnalyticsConfiguration(result);
        }
        
        public SetMetadataConfigurationResponse1 SetMetadataConfiguration(SetMetadataConfigurationRequest request) {
            return base.Channel.SetMetadataConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetMetadataConfiguration(SetMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetMetadataConfiguration(request, callback, asyncState);
        }
        
        public SetMetadataConfigurationResponse1 EndSetMetadataConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetMetadataConfiguration(result);
        }
        
        public SetAudioOutputConfigurationResponse1 SetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request) {
            return base.Channel.SetAudioOutputConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAudioOutputConfiguration(request, callback, asyncState);
        }
        
        public SetAudioOutputConfigurationResponse1 EndSetAudioOutputConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetAudioOutputConfiguration(result);
        }
        
        public SetAudioDecoderConfigurationResponse1 SetAudioDecoderConfiguration(SetAudioDecoderConfigurationRequest request) {
            return base.Channel.SetAudioDecoderConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetAudioDecoderConfiguration(SetAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAudioDecoderConfiguration(request, callback, asyncState);
        }
        
        public SetAudioDecoderConfigurationResponse1 EndSetAudioDecoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetAudioDecoderConfiguration(result);
        }
        
        public GetVideoSourceConfigurationOptionsResponse1 GetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsRequest request) {
            return base.Channel.GetVideoSourceConfigurationOptions(request);
        }
        
        public System.IAsyncResult BeginGetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSourceConfigurationOptions(request, callback, asyncState);
        }
        
        public GetVideoSourceConfigurationOptionsResponse1 EndGetVideoSourceConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSourceConfigurationOptions(result);
        }
        
        public GetVideoEncoderConfigurationOptionsResponse1 GetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request) {
            return base.Channel.GetVideoEncoderConfigurationOptions(request);
        }
        
        public System.IAsyncResult BeginGetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoEncoderConfigurationOptions(request, callback, asyncState);
        }
        
        public GetVideoEncoderConfigurationOptionsResponse1 EndGetVideoEncoderConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetVideoEncoderConfigurationOptions(result);
        }
        
        public GetAudioSourceConfigurationOptionsResponse1 GetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsRequest request) {
            return base.Channel.GetAudioSourceConfigurationOptions(request);
        }
        
        public System.IAsyncResult BeginGetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSourceConfigurationOptions(request, callback, asyncState);
        }
        
        public GetAudioSourceConfigurationOptionsResponse1 EndGetAudioSourceConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSourceConfigurationOptions(result);
        }
        
        public GetAudioEncoderConfigurationOptionsResponse1 GetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request) {
            return base.Channel.GetAudioEncoderConfigurationOptions(request);
        }
        
        public System.IAsyncResult BeginGetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioEncoderConfigurationOptions(request, callback, asyncState);
        }
        
        public GetAudioEncoderConfigurationOptionsResponse1 EndGetAudioEncoderConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioEncoderConfigurationOptions(result);
        }
        
        public GetMetadataConfigurationOptionsResponse1 GetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request) {
            return base.Channel.GetMetadataConfigurationOptions(request);
        }
        
        public System.IAsyncResult BeginGetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMetadataConfigurationOptions(request, callback, asyncState);
        }
        
        public GetMetadataConfigurationOptionsResponse1 EndGetMetadataConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetMetadataConfigurationOptions(result);
        }
        
        public GetAudioOutputConfigurationOptionsResponse1 GetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsRequest request) {
            return base.Channel.GetAudioOutputConfigurationOptions(request);
        }
        
        public System.IAsyncResult BeginGetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputConfigurationOptions(request, callback, asyncState);
        }
        
        public GetAudioOutputConfigurationOptionsResponse1 EndGetAudioOutputConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputConfigurationOptions(result);
        }
        
        public GetAudioDecoderConfigurationOptionsResponse1 GetAudioDecoderConfigurationOptions(GetAudioDecoderConfigurationOptionsRequest request) {
            return base.Channel.GetAudioDecoderConfigurationOptions(request);
        }
        
        public System.IAsyncResult BeginGetAudioDecoderConfigurationOptions(GetAudioDecoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioDecoderConfigurationOptions(request, callback, asyncState);
        }
        
        public GetAudioDecoderConfigurationOptionsResponse1 EndGetAudioDecoderConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioDecoderConfigurationOptions(result);
        }
        
        public GetGuaranteedNumberOfVideoEncoderInstancesResponse1 GetGuaranteedNumberOfVideoEncoderInstances(GetGuaranteedNumberOfVideoEncoderInstancesRequest request) {
            return base.Channel.GetGuaranteedNumberOfVideoEncoderInstances(request);
        }
        
        public System.IAsyncResult BeginGetGuaranteedNumberOfVideoEncoderInstances(GetGuaranteedNumberOfVideoEncoderInstancesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetGuaranteedNumberOfVideoEncoderInstances(request, callback, asyncState);
        }
        
        public GetGuaranteedNumberOfVideoEncoderInstancesResponse1 EndGetGuaranteedNumberOfVideoEncoderInstances(System.IAsyncResult result) {
            return base.Channel.EndGetGuaranteedNumberOfVideoEncoderInstances(result);
        }
        
        public GetStreamUriResponse1 GetStreamUri(GetStreamUriRequest request) {
            return base.Channel.GetStreamUri(request);
        }
        
        public System.IAsyncResult BeginGetStreamUri(GetStreamUriRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStreamUri(request, callback, asyncState);
        }
        
        public GetStreamUriResponse1 EndGetStreamUri(System.IAsyncResult result) {
            return base.Channel.EndGetStreamUri(result);
        }
        
        public StartMulticastStreamingResponse1 StartMulticastStreaming(StartMulticastStreamingRequest request) {
            return base.Channel.StartMulticastStreaming(request);
        }
        
        public System.IAsyncResult BeginStartMulticastStreaming(StartMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartMulticastStreaming(request, callback, asyncState);
        }
        
        public StartMulticastStreamingResponse1 EndStartMulticastStreaming(System.IAsyncResult result) {
            return base.Channel.EndStartMulticastStreaming(result);
        }
        
        public StopMulticastStreamingResponse1 StopMulticastStreaming(StopMulticastStreamingRequest request) {
            return base.Channel.StopMulticastStreaming(request);
        }
        
        public System.IAsyncResult BeginStopMulticastStreaming(StopMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStopMulticastStreaming(request, callback, asyncState);
        }
        
        public StopMulticastStreamingResponse1 EndStopMulticastStreaming(System.IAsyncResult result) {
            return base.Channel.EndStopMulticastStreaming(result);
        }
        
        public SetSynchronizationPointResponse1 SetSynchronizationPoint(SetSynchronizationPointRequest request) {
            return base.Channel.SetSynchronizationPoint(request);
        }
        
        public System.IAsyncResult BeginSetSynchronizationPoint(SetSynchronizationPointRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSynchronizationPoint(request, callback, asyncState);
        }
        
        public SetSynchronizationPointResponse1 EndSetSynchronizationPoint(System.IAsyncResult result) {
            return base.Channel.EndSetSynchronizationPoint(result);
        }
        
        public GetSnapshotUriResponse1 GetSnapshotUri(GetSnapshotUriRequest request) {
            return base.Channel.GetSnapshotUri(request);
        }
        
        public System.IAsyncResult BeginGetSnapshotUri(GetSnapshotUriRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSnapshotUri(request, callback, asyncState);
        }
        
        public GetSnapshotUriResponse1 EndGetSnapshotUri(System.IAsyncResult result) {
            return base.Channel.EndGetSnapshotUri(result);
        }
        
        public GetVideoSourceModesResponse GetVideoSourceModes(GetVideoSourceModesRequest request) {
            return base.Channel.GetVideoSourceModes(request);
        }
        
        public System.IAsyncResult BeginGetVideoSourceModes(GetVideoSourceModesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSourceModes(request, callback, asyncState);
        }
        
        public GetVideoSourceModesResponse EndGetVideoSourceModes(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSourceModes(result);
        }
        
        public SetVideoSourceModeResponse1 SetVideoSourceMode(SetVideoSourceModeRequest request) {
            return base.Channel.SetVideoSourceMode(request);
        }
        
        public System.IAsyncResult BeginSetVideoSourceMode(SetVideoSourceModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetVideoSourceMode(request, callback, asyncState);
        }
        
        public SetVideoSourceModeResponse1 EndSetVideoSourceMode(System.IAsyncResult result) {
            return base.Channel.EndSetVideoSourceMode(result);
        }
        
        public GetOSDsResponse GetOSDs(GetOSDsRequest request) {
            return base.Channel.GetOSDs(request);
        }
        
        public System.IAsyncResult BeginGetOSDs(GetOSDsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetOSDs(request, callback, asyncState);
        }
        
        public GetOSDsResponse EndGetOSDs(System.IAsyncResult result) {
            return base.Channel.EndGetOSDs(result);
        }
        
        public GetOSDResponse1 GetOSD(GetOSDRequest request) {
            return base.Channel.GetOSD(request);
        }
        
        public System.IAsyncResult BeginGetOSD(GetOSDRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetOSD(request, callback, asyncState);
        }
        
        public GetOSDResponse1 EndGetOSD(System.IAsyncResult result) {
            return base.Channel.EndGetOSD(result);
        }
        
        public GetOSDOptionsResponse1 GetOSDOptions(GetOSDOptionsRequest request) {
            return base.Channel.GetOSDOptions(request);
        }
        
        public System.IAsyncResult BeginGetOSDOptions(GetOSDOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetOSDOptions(request, callback, asyncState);
        }
        
        public GetOSDOptionsResponse1 EndGetOSDOptions(System.IAsyncResult result) {
            return base.Channel.EndGetOSDOptions(result);
        }
        
        public SetOSDResponse1 SetOSD(SetOSDRequest request) {
            return base.Channel.SetOSD(request);
        }
        
        public System.IAsyncResult BeginSetOSD(SetOSDRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetOSD(request, callback, asyncState);
        }
        
        public SetOSDResponse1 EndSetOSD(System.IAsyncResult result) {
            return base.Channel.EndSetOSD(result);
        }
        
        public CreateOSDResponse1 CreateOSD(CreateOSDRequest request) {
            return base.Channel.CreateOSD(request);
        }
        
        public System.IAsyncResult BeginCreateOSD(CreateOSDRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateOSD(request, callback, asyncState);
        }
        
        public CreateOSDResponse1 EndCreateOSD(System.IAsyncResult result) {
            return base.Channel.EndCreateOSD(result);
        }
        
        public DeleteOSDResponse1 DeleteOSD(DeleteOSDRequest request) {
            return base.Channel.DeleteOSD(request);
        }
        
        public System.IAsyncResult BeginDeleteOSD(DeleteOSDRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteOSD(request, callback, asyncState);
        }
        
        public DeleteOSDResponse1 EndDeleteOSD(System.IAsyncResult result) {
            return base.Channel.EndDeleteOSD(result);
        }
    }
}
