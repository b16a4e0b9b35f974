/*
 * Base for view models: it raises PropertyChanged so bound views update, and SetProperty stores a
 * new value and notifies only when that value differs.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace APIBridge.Metro.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false without raising the event when object.Equals finds the old and new values
        /// equal, so callers can tell whether anything changed.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
