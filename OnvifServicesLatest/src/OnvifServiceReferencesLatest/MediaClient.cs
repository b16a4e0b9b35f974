namespace OnvifServicesLatest.OnvifServiceReferencesLatest {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {
        
        public event System.EventHandler<GetCompatibleVideoEncoderConfigurationsCompletedEventArgs> GetCompatibleVideoEncoderConfigurationsCompleted {
            add { this.adk += value; }
            remove { this.adk -= value; }
        }
        
        public event System.EventHandler<GetCompatibleVideoSourceConfigurationsCompletedEventArgs> GetCompatibleVideoSourceConfigurationsCompleted {
            add { this.adl += value; }
            remove { this.adl -= value; }
        }
        
        public event System.EventHandler<GetCompatibleAudioEncoderConfigurationsCompletedEventArgs> GetCompatibleAudioEncoderConfigurationsCompleted {
            add { this.adm += value; }
            remove { this.adm -= value; }
        }
        
        public event System.EventHandler<GetCompatibleAudioSourceConfigurationsCompletedEventArgs> GetCompatibleAudioSourceConfigurationsCompleted {
            add { this.adn += value; }
            remove { this.adn -= value; }
        }
        
        public event System.EventHandler<GetCompatibleVideoAnalyticsConfigurationsCompletedEventArgs> GetCompatibleVideoAnalyticsConfigurationsCompleted {
            add { this.ado += value; }
            remove { this.ado -= value; }
        }
        
        public event System.EventHandler<GetCompatibleMetadataConfigurationsCompletedEventArgs> GetCompatibleMetadataConfigurationsCompleted {
            add { this.adp += value; }
            remove { this.adp -= value; }
        }
        
        public event System.EventHandler<GetCompatibleAudioOutputConfigurationsCompletedEventArgs> GetCompatibleAudioOutputConfigurationsCompleted {
            add { this.adq += value; }
            remove { this.adq -= value; }
        }
        
        public event System.EventHandler<GetCompatibleAudioDecoderConfigurationsCompletedEventArgs> GetCompatibleAudioDecoderConfigurationsCompleted {
            add { this.adr += value; }
            remove { this.adr -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetVideoSourceConfigurationCompleted {
            add { this.ads += value; }
            remove { this.ads -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetVideoEncoderConfigurationCompleted {
            add { this.adt += value; }
            remove { this.adt -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetAudioSourceConfigurationCompleted {
            add { this.adu += value; }
            remove { this.adu -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetAudioEncoderConfigurationCompleted {
            add { this.adv += value; }
            remove { this.adv -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetVideoAnalyticsConfigurationCompleted {
            add { this.adw += value; }
            remove { this.adw -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetMetadataConfigurationCompleted {
            add { this.adx += value; }
            remove { this.adx -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetAudioOutputConfigurationCompleted {
            add { this.ady += value; }
            remove { this.ady -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetAudioDecoderConfigurationCompleted {
            add { this.adz += value; }
            remove { this.adz -= value; }
        }
        
        public event System.EventHandler<GetVideoSourceConfigurationOptionsCompletedEventArgs1> GetVideoSourceConfigurationOptionsCompleted {
            add { this.aea += value; }
            remove { this.aea -= value; }
        }
        
        public event System.EventHandler<GetVideoEncoderConfigurationOptionsCompletedEventArgs> GetVideoEncoderConfigurationOptionsCompleted {
            add { this.aeb += value; }
            remove { this.aeb -= value; }
        }
        
        public event System.EventHandler<GetAudioSourceConfigurationOptionsCompletedEventArgs1> GetAudioSourceConfigurationOptionsCompleted {
            add { this.aec += value; }
            remove { this.aec -= value; }
        }
        
        public event System.EventHandler<GetAudioEncoderConfigurationOptionsCompletedEventArgs> GetAudioEncoderConfigurationOptionsCompleted {
            add { this.aed += value; }
            remove { this.aed -= value; }
        }
    }
}
