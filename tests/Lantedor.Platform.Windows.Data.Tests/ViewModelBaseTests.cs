/*
 * Checks ViewModelBase.SetProperty through a view model with one property. PropertyChanged is
 * raised with the property's name only when the new value differs from the stored one.
 */
using System.Collections.Generic;
using Lantedor.Platform.Windows.Data.Mvvm;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class ViewModelBaseTests
    {
        private sealed class Options : ViewModelBase
        {
            private bool m_allowWeakSignature;

            public bool AllowWeakSignature
            {
                get => m_allowWeakSignature;
                set => SetProperty(ref m_allowWeakSignature, value);
            }
        }

        /// <summary>A view model tells its bindings of a change only when the value really changes.</summary>
        [Fact]
        public void SettingAPropertyNotifiesOnlyWhenTheValueChanges()
        {
            var options = new Options();
            var changed = new List<string>();
            options.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Setting false over the default false raises nothing, the first true raises once, and
            // repeating true raises nothing.
            options.AllowWeakSignature = false;
            options.AllowWeakSignature = true;
            options.AllowWeakSignature = true;

            Assert.Equal(new[] { nameof(Options.AllowWeakSignature) }, changed);
        }
    }
}
