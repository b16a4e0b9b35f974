/*
 * Holds a title and an arbitrary content object for one step, raising change notifications through
 * ViewModelBase's SetProperty when either is set.
 */
namespace APIBridge.Metro.ViewModels
{
    public class StepViewModel : ViewModelBase
    {
        private string _title = string.Empty;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        
        private object _content;
        public object Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }
    }
}
