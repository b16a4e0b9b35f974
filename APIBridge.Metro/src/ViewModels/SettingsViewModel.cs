/*
 * Exposes the version and DLL path of the loaded SDK, read once into a readonly field when the
 * view model is created, plus a save command that logs a success message. It raises its own
 * PropertyChanged instead of deriving from ViewModelBase.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using APIBridge.Metro.Commands;

namespace APIBridge.Metro.ViewModels
{
    public class SettingsViewModel : INotifyPropertyChanged
    {
        private readonly Services.SdkInfo _sdk = Services.SdkInfoService.GetLoaded();
        public Services.SdkInfo Sdk => _sdk;

        public string SdkVersion => _sdk.AssemblyVersion;
        public string SdkPath => _sdk.DllPath;

        public RelayCommand SaveSettingsCommand { get; }

        public SettingsViewModel()
        {
            SaveSettingsCommand = new RelayCommand(SaveSettings);
        }

        private void SaveSettings()
        {
            Services.LoggingService.Instance.LogSuccess("Settings saved");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
