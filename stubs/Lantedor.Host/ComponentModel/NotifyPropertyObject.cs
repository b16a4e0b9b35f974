// Stand-in for the host platform's INotifyPropertyChanged base.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lantedor.ComponentModel
{
    public abstract class NotifyPropertyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>Stores the value and raises PropertyChanged when it differs from the field's; true when it changed.</summary>
        protected bool SetValue<T>(ref T field, T value, string propertyName)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
