// Stand-in for the host platform's base of a scheduled task's recurrence.
using System.ComponentModel;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public abstract class ScheduleBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
