using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Common.Enumerations;
using System.Reflection;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Returns true if the <see cref="RecordingState"/> is <see cref="RecordingState.AboutToStop"/>. 
    /// Returns false otherwise.
    /// </summary>
    [ValueConversion(typeof(RecordingState), typeof(Boolean))]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    public sealed class RecordingAboutToStopToBoolean : IValueConverter
    {
        /// <summary>
        /// Tells you if the recording is about to stop.
        /// </summary>
        /// <param name="value"> Must be a RecordingState value. </param>
        /// <param name="targetType"> Ignored. </param>
        /// <param name="parameter"> Ignored. </param>
        /// <param name="culture"> Ignored. </param>
        /// <returns> True if the recording is about to stop; False otherwise. </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool returnValue = false;
            // A value that is not a RecordingState, null included, yields false instead of
            // throwing.
            if (value is RecordingState && (RecordingState)value == RecordingState.AboutToStop)
                returnValue = true;

            return returnValue;
        }
  
        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value"> Ignored. </param>
        /// <param name="targetType"> Ignored. </param>
        /// <param name="parameter"> Ignored. </param>
        /// <param name="culture"> Ignored. </param>
        /// <returns> Ignored. </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back always throws, so this is for one-way bindings only.
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
